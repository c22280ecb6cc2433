/*
 * Guard methods that return silently when input passes and throw the client's own exceptions when
 * it fails. Failures put the offending value, or a range summary, in DebugInfo. A name check runs
 * in a fixed order: emptiness, then length, then reserved names, then forbidden characters. Range
 * checks apply only when a limit is set. Node type checks need an exact match against at least one
 * allowed type.
 */
using System;
using System.Text.RegularExpressions;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.SecureDataSpace.Client.Helpers
{
    public static class ValidationHelper
    {

        /// <summary>
        /// With takesNullOrWhiteSpace set, a null, empty or blank name passes; otherwise it raises
        /// ArgumentNullException before any other check.
        /// </summary>
        public static void ValidateRoomFolderFileName(string name, bool takesNullOrWhiteSpace = false)
        {

            if (String.IsNullOrWhiteSpace(name))
            {
                if (takesNullOrWhiteSpace)
                {
                    return;
                }

                throw new ArgumentNullException("name");
            }

            const string invalidNameMessage = "Not allowed Room/Folder/File name convention.";
            // Matching is case-sensitive and covers the whole name, so "CON" or "." is rejected
            // but "con" and "CON.txt" pass.
            const string reservedNameRegex = @"^(CON|PRN|AUX|NUL|COM[1-9]|LPT[1-9]|\.|/)$";
            // The lookahead succeeds if any of these characters appears, so "a:b" or "x/y" is
            // rejected.
            const string invalidCharacterRegex = @"^.*(?=[\\<>:""\|\?\*/]).*$";

            // 150 characters pass; 151 fail.
            if (name.Length > 150)
            {
                throw new InvalidNameException { DebugInfo = name, Message = invalidNameMessage };
            }

            if (Regex.IsMatch(name, reservedNameRegex))
            {
                throw new InvalidNameException { DebugInfo = name, Message = invalidNameMessage };
            }

            if (Regex.IsMatch(name, invalidCharacterRegex))
            {
                throw new InvalidNameException { DebugInfo = name, Message = invalidNameMessage };
            }
        }

        public static void ValidateRange(Range range)
        {
            if (range == null)
            {
                return;
            }

            // Built before the checks so both failures report the same snapshot, for example
            // "Range: Offset=10, Limit=5, Total=".
            string debugInfo = String.Format("Range: Offset={0}, Limit={1}, Total={2}", range.Offset, range.Limit, range.Total);

            // If the current range has Limit value, then its Limit value should never be less than the its Offset value.
            if (range.Limit.HasValue)
            {
                // Example: Offset 10 with Limit 5 throws here; a missing Offset skips this test.
                if (range.Offset != null && (range.Limit < range.Offset))
                {
                    throw new InvalidRangeException { DebugInfo = debugInfo, Message = "Range is invalid if it contains a Limit that has a value less than its Offset value." };
                }
                else if (range.Total != null && (range.Total <= range.Limit))
                {
                    // Reached only when the first test passes, so Offset 0, Limit 100, Total 100
                    // throws here, while Total 101 passes.
                    throw new InvalidRangeException { DebugInfo = debugInfo, Message = "Range is invalid if it contains a Total value less than or equal to its Limit value." };
                }
            }
        }

        /// <summary>
        /// Validates if node item has a specific type.
        /// `NodeId.Type` should be case-sensitive.
        /// </summary>
        public static void ValidateNodeType(NodeId nodeId, params string[] validTypes)
        {
            if (nodeId == null)
            {
                throw new ArgumentNullException("NodeId");
            }

            // String equality is ordinal, so "Folder" does not match "folder"; with no validTypes
            // given the loop never returns and the call always throws.
            foreach (string validType in validTypes)
            {
                if (nodeId.Type == validType)
                {
                    return;
                }
            }

            // Current node type is invalid.
            var invalidNodeTypeMessage = String.Format("Node children can only have type: {0}.", String.Join(" or ", validTypes));
            // Example message: "Node children can only have type: room or folder."
            throw new InvalidNodeTypeException { DebugInfo = nodeId.Type, Message = invalidNodeTypeMessage };
        }
    }
}

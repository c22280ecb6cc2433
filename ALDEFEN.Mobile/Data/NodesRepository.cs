/*
 * Keeps a local SQLite copy of a tree of nodes, one NodeListItemViewModel row per node, keyed by
 * Id and linked upward through ParentId. The constructor gets the platform database from the
 * Xamarin DependencyService once and keeps its async connection, which every method then uses.
 * Server Nodes come in through the CreateOrUpdateNodesAsync overload that takes a parent id: it
 * reads that parent's current children with GetNodesByAsync, updates matching rows in place and
 * inserts the rest. Reads return rows, or, through GetNodesByReturnNodesAsync, Node objects sorted
 * by name. Single-row edits look a row up by primary key, change it and write the whole row back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using ALDEFEN.Mobile.Attributes;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.PageModels;
using ALDEFEN.SecureDataSpace.Client.Models;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Data
{
    public class NodesRepository : INodesRepository, IDisposable
    {
        /// <summary>
        /// Resolved once in the constructor; only the connection it hands out is used afterwards.
        /// </summary>
        private IDatabase _database;
        private SQLiteAsyncConnection _connection;

        /// <summary>
        ///     Intializes a new instance of the NodeRepository Class
        /// </summary>
        [Logging]
        public NodesRepository()
        {
            _database = DependencyService.Get<IDatabase>();
            _connection = _database.GetDbAsyncConnection();
        }

        /// <summary>
        ///     Dispose Implementation
        /// </summary>
        [Logging]
        public void Dispose()
        {
            // Only drops the references and does not close the connection, so any method called
            // after this throws a NullReferenceException.
            _connection = null;
            _database = null;
        }

        /// <summary>
        /// Always returns true once the loop ends; a failure surfaces as an exception, possibly
        /// after some nodes were already written.
        /// </summary>
        [Logging]
        public async Task<bool> CreateOrUpdateNodesAsync(IEnumerable<Node> nodes,
            int parentNodeId)
        {
            // Loads the parent's children once before the loop; nodes created during this loop are
            // not added to this list, so a duplicate Id within the input replaces the row again.
            List<NodeListItemViewModel> existingNodesInDb =
                await GetNodesByAsync(parentNodeId).ConfigureAwait(false);
            foreach (Node node in nodes)
            {
                if (
                    existingNodesInDb.Any(
                        n =>
                            n.Id.Equals((long)node.Id) && n.ParentId.Equals(parentNodeId)))
                {
                    // Find returns the same object held in the list, so the changes below also
                    // alter the cached list. IsDownloaded is not assigned, so a row's stored
                    // download state survives the update.
                    NodeListItemViewModel existingNode =
                        existingNodesInDb.Find(
                            n =>
                                n.Id.Equals((long)node.Id) &&
                                n.ParentId.Equals(parentNodeId));
                    // Matches on both Id and parentNodeId, so a node already stored under a
                    // different parent is not found here; its row is replaced below.
                    existingNode.Name = node.Name;
                    existingNode.Size = (long) node.Size;
                    existingNode.FileType = node.FileType;
                    existingNode.Type = node.Type;
                    // These casts from nullable values throw InvalidOperationException when the
                    // server left the value empty.
                    existingNode.AmountOfChildren =
                        (int) node.AmountOfChildren;
                    existingNode.IsEncrypted = (bool) node.IsEncrypted;
                    existingNode.Notes = node.Notes;
                    // Writes every column of the row matched by primary key, not only the fields
                    // set above.
                    await UpdateAsync(existingNode).ConfigureAwait(false);
                }
                else
                {
                    var newNode = NodeToNodeListItemViewModel(node, parentNodeId);
                    // InsertOrReplaceAsync rather than InsertAsync, so a row with the same Id
                    // under another parent is overwritten and moves to parentNodeId, with
                    // IsDownloaded reset to false.
                    await _connection.InsertOrReplaceAsync(newNode).ConfigureAwait(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a server node to a local row under parentId; new rows always start with
        /// IsDownloaded false. Throws if Id, Size, AmountOfChildren or IsEncrypted have no value.
        /// </summary>
        public static NodeListItemViewModel NodeToNodeListItemViewModel(Node n, int parentId)
        {
            return new NodeListItemViewModel
            {
                Id = (long)n.Id,
                Name = n.Name,
                Size = (long)n.Size,
                FileType = n.FileType,
                Type = n.Type,
                AmountOfChildren = (int)n.AmountOfChildren,
                IsEncrypted = (bool)n.IsEncrypted,
                IsDownloaded = false,
                ParentId = parentId,
                Notes = n.Notes
            };
        }

        /// <summary>
        /// Upserts local rows, matching each by Id under its own ParentId. Rows not found there are
        /// inserted as given, keeping their IsDownloaded value, and replace a row of the same Id
        /// under another parent.
        /// </summary>
        [Logging]
        public async Task<bool> CreateOrUpdateNodesAsync(
            IEnumerable<NodeListItemViewModel> nodes)
        {
            List<NodeListItemViewModel> existingNodesInDb = null;
            foreach (var node in  nodes)
            {
                // Reloaded for every input node, one query each, so rows written earlier in this
                // call are seen. For example, a repeated Id in the input takes the update path on
                // its second pass.
                existingNodesInDb =
                await GetNodesByAsync(node.ParentId).ConfigureAwait(false);
                if (
                    existingNodesInDb.Any(
                        n =>
                            n.Id.Equals(node.Id) && n.ParentId.Equals(node.ParentId)))
                {
                    NodeListItemViewModel existingNode =
                        existingNodesInDb.Find(
                            n =>
                                n.Id.Equals(node.Id) &&
                                n.ParentId.Equals(node.ParentId));
                    // IsDownloaded is not copied, so the stored value wins on update, while the
                    // insert path below keeps the value carried by the input row.
                    existingNode.Name = node.Name;

                    existingNode.Size = node.Size;
                    existingNode.FileType = node.FileType;
                    existingNode.Type = node.Type;
                    existingNode.AmountOfChildren =
                        node.AmountOfChildren;
                    existingNode.IsEncrypted = node.IsEncrypted;
                    existingNode.Notes = node.Notes;
                    await UpdateAsync(existingNode).ConfigureAwait(false);
                }
                else
                {
                    await _connection.InsertOrReplaceAsync(node).ConfigureAwait(false);
                }
            }

            return true;
        }

        [Logging]
        public async Task<NodeListItemViewModel> ReadByIdAsync(long id)
        {
            // FindAsync looks the row up by primary key and yields null when no row has that Id;
            // the update methods below rely on that.
            return await _connection.FindAsync<NodeListItemViewModel>(id)
                    .ConfigureAwait(false);
        }

        [Logging]
        public async Task<List<NodeListItemViewModel>> GetNodesByAsync(long parentId = 0, string filter = "")
        {
            List<NodeListItemViewModel> nodes;
            // A filter of only whitespace counts as no filter. With the default parentId of 0,
            // only rows whose ParentId is 0 are returned.
            if (string.IsNullOrWhiteSpace(filter))
            {
                nodes = await
                    _connection.Table<NodeListItemViewModel>()
                        .
                        Where(
                            node =>
                                node.ParentId == parentId)
                        .ToListAsync();
            }
            else
            {
                // The predicate is translated into the SQL query by sqlite-net, so filtering runs
                // in the database and not in memory.
                nodes = await _connection.Table<NodeListItemViewModel>()
                                .Where(
                                    node =>
                                        node.ParentId == parentId &&
                                        node.Name.Contains(filter))
                                .ToListAsync();
            }
            // No ordering is applied here, unlike GetNodesByReturnNodesAsync, so callers must not
            // rely on the row order.
            return nodes;
        }

        [Logging]
        public async Task<IEnumerable<Node>> GetNodesByReturnNodesAsync(long parentId = 0, string filter = "")
        {
            List<NodeListItemViewModel> nodes;
            List<Node> subNodes = new List<Node>();

            if (string.IsNullOrWhiteSpace(filter))
            {
                // Sorted by Name in the query so the Nodes below come out in name order.
                nodes = await
                    _connection.Table<NodeListItemViewModel>()
                        .
                        Where(
                            node =>
                                node.ParentId == parentId).OrderBy(node => node.Name).ToListAsync();
            }
            else
            {
                nodes = await _connection.Table<NodeListItemViewModel>()
                                .Where(
                                    node =>
                                        node.ParentId == parentId &&
                                        node.Name.Contains(filter)).OrderBy(node => node.Name).ToListAsync();
            }

            foreach (var node in nodes)
            {
                Node subNode = new Node();
                // Narrows the stored long Id to int in an unchecked context, so an Id above
                // int.MaxValue wraps. For example, 2147483648 becomes -2147483648.
                subNode.Id = (int) node.Id;
                subNode.Name = node.Name;
                subNode.Size = node.Size;
                subNode.FileType = node.FileType;
                subNode.Type = node.Type;
                subNode.AmountOfChildren = node.AmountOfChildren;
                // Only one level is returned; deeper levels need another call with the child's Id
                // as parentId.
                subNode.Children = null;
                subNode.IsEncrypted = node.IsEncrypted;
                subNode.Notes = node.Notes;
                subNodes.Add(subNode);
            }

            return subNodes;
        }

        [Logging]
        public async Task<int> CreateAsync(NodeListItemViewModel node)
        {
            // Plain insert: an Id that already exists makes this fail, unlike the
            // InsertOrReplaceAsync calls in the upserts. Returns the number of rows added.
            return await _connection.InsertAsync(node).ConfigureAwait(false);
        }

        [Logging]
        public async Task<bool> DeleteAsync(NodeListItemViewModel node)
        {
            var success = false;
            // Deletes by the row's primary key. A row that is already gone yields 0, so the method
            // returns false rather than throwing.
            int result =
                await _connection.DeleteAsync(node).ConfigureAwait(false);
            if (result > 0)
            {
                success = true;
            }
            return success;
        }

        [Logging]
        public async Task<bool> UpdateIsDownloadedByAsync(long fileId,
            bool isDownloaded)
        {
            var success = false;

            // An unknown fileId returns false without writing anything. Once the row is found,
            // success is set regardless of the count UpdateAsync returns.
            NodeListItemViewModel node =
                await ReadByIdAsync(fileId).ConfigureAwait(false);
            if (node != null)
            {
                node.IsDownloaded = isDownloaded;
                await _connection.UpdateAsync(node).ConfigureAwait(false);

                success = true;
            }
            return success;
        }

        [Logging]
        public async Task<bool> UpdateNameAndNotesAsync(long fileId, string name,
            string notes)
        {
            var success = false;

            NodeListItemViewModel node =
                await ReadByIdAsync(fileId).ConfigureAwait(false);
            if (node != null)
            {
                // Both values are overwritten as given, so a null name or notes clears the stored
                // value.
                node.Name = name;
                node.Notes = notes;

                await _connection.UpdateAsync(node).ConfigureAwait(false);

                success = true;
            }
            return success;
        }

        [Logging]
        public async Task<int> UpdateAsync(NodeListItemViewModel node)
        {
            // Returns the number of rows changed, 0 when no row has the node's Id; it never
            // inserts a missing row.
            return await _connection.UpdateAsync(node).ConfigureAwait(false);
        }
    }
}

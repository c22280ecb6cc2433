/*
 * Extends DateTime with a method that returns only its Millisecond component, 0 to 999.
 */
using System;

namespace ALDEFEN.Mobile
{
    public static class TimestampExtension
    {
        public static long GetTimestamp(this DateTime dateTime)
        {
            return dateTime.Millisecond;
        }
    }   
}

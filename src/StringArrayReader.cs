/*
 * Hands out consecutive slices of a string array, keeping a cursor that advances past each value
 * read so that successive calls continue where the previous one stopped.
 */
using System;
using System.Collections.Generic;

namespace createvcfg
{
    public class StringArrayReader
    {
        private string[] theArray;

        public long Length => theArray.Length;

        public long Remaining => theArray.Length - this.Position;

        public int Position { get; private set; }

        public StringArrayReader(string[] array)
        {
            this.theArray = array;
            this.Position = 0;
        }

        /// <summary>
        /// Returns up to size values starting at the cursor. Reading past the end throws inside the
        /// loop; the message is printed, the cursor stays put, and the returned array is shorter
        /// than size.
        /// </summary>
        public string[] ReadValues(int size)
        {
            var lst = new List<string>();
            if (Position <= this.theArray.Length)
            {
                for (int i = 0; i < size; i++)
                {
                    try
                    {
                        lst.Add(this.theArray[Position]);
                        Position++;
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }
                }
            }
            return lst.ToArray();
        }
    }
}

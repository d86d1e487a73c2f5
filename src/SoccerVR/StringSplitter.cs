/*
 * Splits strings into a reusable array instead of a new one per call, and returns how many leading
 * entries of buffer hold the current pieces. Split writes straight into buffer and needs room for
 * every piece. SafeSplit doubles buffer whenever it is full, which replaces the array object.
 * Entries past the returned count keep stale pieces from earlier calls.
 */
using System;

namespace SoccerVR
{
    public class StringSplitter
    {
        /// <summary>
        /// bufferSize is the starting capacity; SafeSplit grows by doubling it, so it must be at
        /// least 1 for growth to add room.
        /// </summary>
        public StringSplitter(int bufferSize) => this.buffer = new string[bufferSize];

        /// <summary>
        /// Returns the current array; after SafeSplit resizes, an array fetched earlier no longer
        /// receives new pieces.
        /// </summary>
        public string[] Results => buffer;

        public string[] buffer;

        /// <summary>
        /// p marks where the current piece starts and c counts pieces. Each separator closes a
        /// piece, and the tail is always added: "a,b,,c" gives a, b, empty and c and returns 4,
        /// while an empty string returns 1. If pieces outnumber buffer, the array write throws.
        /// </summary>
        public int Split(string value, char separator)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == separator)
                {
                    buffer[c] = value.Substring(p, i - p);
                    ++c;
                    p = i + 1;
                }
            }

            // The tail is written even when empty, so "a," yields a and an empty string.
            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// Gives the same pieces as Split(string, char) but grows buffer before any write that
        /// would fall past its end: with size 2, "a,b,c" resizes to 4 before c is stored.
        /// </summary>
        public int SafeSplit(string value, char separator)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == separator)
                {
                    if (buffer.Length == c)
                        Array.Resize(ref buffer, buffer.Length * 2);

                    buffer[c] = value.Substring(p, i - p);
                    ++c;
                    p = i + 1;
                }
            }

            // The final piece also needs a free slot, hence the same check after the loop.
            if (buffer.Length == c)
                Array.Resize(ref buffer, buffer.Length * 2);

            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// Tries the separator at each position; i stops at value.Length - separator.Length because
        /// a match must fit. After a match the scan jumps past it, so matches never overlap: "aaa"
        /// split by "aa" gives an empty piece and "a" and returns 2.
        /// </summary>
        public int Split(string value, string separator)
        {
            var c = 0;
            var p = 0;
            int length = value.Length - separator.Length;
            for (int i = 0; i <= length; i++)
            {
                bool foundSeparator = true;
                for (int j = 0; j < separator.Length && j + i < value.Length; j++)
                {
                    if (value[i + j] != separator[j])
                    {
                        foundSeparator = false;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    // The length expression reduces to i - p, the text between the previous
                    // separator and this one.
                    buffer[c] = value.Substring(p, i + separator.Length - p - separator.Length);
                    ++c;
                    p = i + separator.Length;
                    i += separator.Length - 1; // -1 for loop ++
                }
            }

            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// Growing version of Split(string, string); every write, the tail included, is preceded by
        /// the capacity check.
        /// </summary>
        public int SafeSplit(string value, string separator)
        {
            var c = 0;
            var p = 0;
            int length = value.Length - separator.Length;
            for (int i = 0; i <= length; i++)
            {
                bool foundSeparator = true;
                for (int j = 0; j < separator.Length && j + i < value.Length; j++)
                {
                    if (value[i + j] != separator[j])
                    {
                        foundSeparator = false;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    if (buffer.Length == c)
                        Array.Resize(ref buffer, buffer.Length * 2);

                    buffer[c] = value.Substring(p, i + separator.Length - p - separator.Length);
                    ++c;
                    p = i + separator.Length;
                    i += separator.Length - 1; // -1 for loop ++
                }
            }

            if (buffer.Length == c)
                Array.Resize(ref buffer, buffer.Length * 2);

            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// A character ends a piece if it equals any entry of separators; with an empty separators
        /// array nothing matches and the whole string comes back as one piece.
        /// </summary>
        public int Split(string value, char[] separators)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                bool foundSeparator = false;

                for (int j = 0; j < separators.Length; j++)
                {
                    if (value[i] == separators[j])
                    {
                        foundSeparator = true;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    buffer[c] = value.Substring(p, i - p);
                    ++c;
                    p = i + 1;
                }
            }

            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// Growing version of Split(string, char[]); each character is compared against every
        /// separator, so cost grows with value.Length times separators.Length.
        /// </summary>
        public int SafeSplit(string value, char[] separators)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                bool foundSeparator = false;

                for (int j = 0; j < separators.Length; j++)
                {
                    if (value[i] == separators[j])
                    {
                        foundSeparator = true;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    if (buffer.Length == c)
                        Array.Resize(ref buffer, buffer.Length * 2);

                    buffer[c] = value.Substring(p, i - p);
                    ++c;
                    p = i + 1;
                }
            }

            if (buffer.Length == c)
                Array.Resize(ref buffer, buffer.Length * 2);

            buffer[c] = value.Substring(p, value.Length - p);

            return ++c;
        }

        /// <summary>
        /// Only StringSplitOptions.None keeps empty pieces. Any other value drops zero-length
        /// pieces but still moves p past the separator, so ",a,,b," gives a and b (returns 2) when
        /// removing, and five pieces with None.
        /// </summary>
        public int Split(string value, char separator, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == separator)
                {
                    if (options == StringSplitOptions.None || i - p > 0)
                    {
                        buffer[c] = value.Substring(p, i - p);
                        ++c;
                    }

                    p = i + 1;
                }
            }

            // Unlike the option-less overloads, the tail is conditional, so the count is returned
            // without a final increment and can be 0, for example for "" or ",," when removing
            // empties.
            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }

        /// <summary>
        /// Growing variant of the filtered char split; the capacity check sits inside the
        /// kept-piece branch, so skipped empty pieces never trigger a resize.
        /// </summary>
        public int SafeSplit(string value, char separator, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == separator)
                {
                    if (options == StringSplitOptions.None || i - p > 0)
                    {
                        if (buffer.Length == c)
                            Array.Resize(ref buffer, buffer.Length * 2);

                        buffer[c] = value.Substring(p, i - p);
                        ++c;
                    }

                    p = i + 1;
                }
            }

            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                if (buffer.Length == c)
                    Array.Resize(ref buffer, buffer.Length * 2);

                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }

        /// <summary>
        /// Multi-character scan with empty-piece filtering: "--a----b" split by "--" keeps a and b
        /// when removing, and gives empty, a, empty, b with None.
        /// </summary>
        public int Split(string value, string separator, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            int length = value.Length - separator.Length;
            for (int i = 0; i <= length; i++)
            {
                bool foundSeparator = true;
                for (int j = 0; j < separator.Length && j + i < value.Length; j++)
                {
                    if (value[i + j] != separator[j])
                    {
                        foundSeparator = false;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    // Reduces to i - p > 0, that is, a non-empty piece.
                    if (options == StringSplitOptions.None ||
                        i + separator.Length - p - separator.Length > 0)
                    {
                        buffer[c] = value.Substring(p, i + separator.Length - p - separator.Length);
                        ++c;
                    }

                    p = i + separator.Length;
                    i += separator.Length - 1; // -1 for loop ++
                }
            }

            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }

        /// <summary>
        /// Growing variant of the filtered multi-character split; on a match p moves past the
        /// separator whether or not a piece was kept.
        /// </summary>
        public int SafeSplit(string value, string separator, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            int length = value.Length - separator.Length;
            for (int i = 0; i <= length; i++)
            {
                bool foundSeparator = true;
                for (int j = 0; j < separator.Length && j + i < value.Length; j++)
                {
                    if (value[i + j] != separator[j])
                    {
                        foundSeparator = false;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    if (options == StringSplitOptions.None ||
                        i + separator.Length - p - separator.Length > 0)
                    {
                        if (buffer.Length == c)
                            Array.Resize(ref buffer, buffer.Length * 2);

                        buffer[c] = value.Substring(p, i + separator.Length - p - separator.Length);
                        ++c;
                    }

                    p = i + separator.Length;
                    i += separator.Length - 1; // -1 for loop ++
                }
            }

            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                if (buffer.Length == c)
                    Array.Resize(ref buffer, buffer.Length * 2);

                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }

        /// <summary>
        /// Set-based separators with filtering: "a, b" split on ',' and ' ' yields a and b when
        /// removing, and a, empty, b with None.
        /// </summary>
        public int Split(string value, char[] separators, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                bool foundSeparator = false;

                for (int j = 0; j < separators.Length; j++)
                {
                    if (value[i] == separators[j])
                    {
                        foundSeparator = true;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    if (options == StringSplitOptions.None || i - p > 0)
                    {
                        buffer[c] = value.Substring(p, i - p);
                        ++c;
                    }

                    p = i + 1;
                }
            }

            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }

        /// <summary>
        /// Growing variant of the filtered set-based split; it returns only the piece count, while
        /// buffer may be larger than before the call.
        /// </summary>
        public int SafeSplit(string value, char[] separators, StringSplitOptions options)
        {
            var c = 0;
            var p = 0;
            for (int i = 0; i < value.Length; i++)
            {
                bool foundSeparator = false;

                for (int j = 0; j < separators.Length; j++)
                {
                    if (value[i] == separators[j])
                    {
                        foundSeparator = true;
                        break;
                    }
                }

                if (foundSeparator)
                {
                    if (options == StringSplitOptions.None || i - p > 0)
                    {
                        if (buffer.Length == c)
                            Array.Resize(ref buffer, buffer.Length * 2);

                        buffer[c] = value.Substring(p, i - p);
                        ++c;
                    }

                    p = i + 1;
                }
            }

            if (options == StringSplitOptions.None || value.Length - p > 0)
            {
                if (buffer.Length == c)
                    Array.Resize(ref buffer, buffer.Length * 2);

                buffer[c] = value.Substring(p, value.Length - p);
                ++c;
            }

            return c;
        }
    }
}

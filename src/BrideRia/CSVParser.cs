/*
 * Turns CSV text into an ArrayList of NameValueCollection rows, keyed by the names in the header
 * line. parseFile prefers a file on disk and falls back to a Resources asset with the same path.
 * parseResource and parseAsset both end in parseString, which does the splitting and clean-up.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Specialized;

namespace BrideRia
{
    /// <summary>
    /// csv reader, write http://wiki.unity3d.com/index.php/CSVReader
    /// </summary>
    public class CSVParser
    {
        /// <summary>
        /// Splits only on commas followed by an even number of quote characters, so commas inside
        /// quoted fields are kept; the quotes stay in the values until they are trimmed.
        /// </summary>
        static string SPLIT_RE = @",(?=(?:[^\""]*\""[^\""]*\"")*(?![^\""]*\""))";
        /// <summary>
        /// Accepts CRLF, LFCR, LF or CR line endings.
        /// </summary>
        static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
        static char[] TRIM_CHARS = { '\"' };
        public static ArrayList parseResource(string fileName)
        {
            TextAsset data = Resources.Load(fileName) as TextAsset;
            return parseAsset(data);
        }

        public static ArrayList parseFile(string filePath)
        {
            if( System.IO.File.Exists(filePath) ) {
                Debug.LogFormat("Load file: {0}", filePath);
                string text = System.IO.File.ReadAllText(filePath);
                return parseString(text);
            }
            
            Debug.LogFormat("Load Resource: {0}", filePath);
            return parseResource(filePath);
        }

        public static ArrayList parseAsset (TextAsset file)
        {
            TextAsset data = file as TextAsset;
            return parseString(data.text);
        }

        public static ArrayList parseString(string text)
        {
            var list = new ArrayList();
            string[] lines = Regex.Split(text, LINE_SPLIT_RE);

            // Empty text, or text with only a header line, yields an empty list.
            if (lines.Length <= 1) return list;

            var header = Regex.Split(lines[0], SPLIT_RE);
            for (var i = 1; i < lines.Length; i++)
            {

                var values = Regex.Split(lines[i], SPLIT_RE);
                // Rows whose first field is empty, such as blank lines, are skipped.
                if (values.Length == 0 || values[0] == "") continue;

                var entry = new NameValueCollection();
                // Values beyond the header's length are dropped, and a short row leaves its
                // missing keys absent.
                for (int j = 0; j < header.Length && j < values.Length; j++)
                {
                    string value = values[j];
                    //trim
                    value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", string.Empty);
                    // After the surrounding quotes and every backslash are removed, <br> becomes a
                    // platform newline; for example "a<br>b" gives a, a newline, then b.
                    value = value.Replace("<br>", System.Environment.NewLine);
                    // When two header names are the same, the later column overwrites the earlier
                    // one.
                    entry[header[j]] = value;
                }
                list.Add(entry);
            }
            return list;
        }
    }
}

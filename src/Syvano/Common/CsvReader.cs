/*
 * Loads a text asset from Resources and splits each of its lines on a shared static separator
 * character, which defaults to a comma.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Syvano.Common {
    public class CsvReader {
        /// <summary>
        /// This is static and write-only, so a change applies to every later read.
        /// </summary>
        public static char splitter { set { _splitter = value; } }
        private static char _splitter = ',';
        public static List<string[]> ReadResource(string resourceFileName) {
            TextAsset resource = Resources.Load<TextAsset>(resourceFileName);
            // Returns null, not an empty list, when the asset is missing.
            if (resource == null) {
                return null;
            }
            List<string[]> resultData = new List<string[]>();
            StringReader reader = new StringReader(resource.text);

            // Peek returns -1 at the end of the text, so every line, including an empty one,
            // becomes one array.
            while (reader.Peek() > -1) {
                string line = reader.ReadLine();
                resultData.Add(line.Split(_splitter));
            }

            return resultData;
        }
    }
}

/*
 * Loads a table of keys and texts for the current language from an XML file into a static
 * dictionary, and serves lookups from it. When that file can't be loaded it falls back to the
 * English resource. Initialize must run before GetText can find anything, and calling it again
 * replaces the table. It also sets the window title through Win32 calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace MelsaVo
{
    public class Localizator
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowText(System.IntPtr hwnd, string lpString);

        private static Dictionary<string, string> text = new Dictionary<string, string>();

        public static Dictionary<string, string> Text { get => text; set => text = value; }

        public static void Initialize()
        {
            Text = new Dictionary<string, string>();

            var doc = new XmlDocument();
            // With no resolver set, DTDs or external entities that the file refers to are not
            // fetched.
            doc.XmlResolver = null;
            XmlNodeList nl;

            try
            {
                doc.Load(Application.dataPath + "/Resources/Localization/" + Game.Language + "/strings.xml");
            }
            catch
            {
                // Any failure to load or parse leads to the built-in English table, and if that
                // resource is missing, file is null and this line throws.
                var file = Resources.Load("Localization/en/strings") as TextAsset;
                doc.LoadXml(file.text);
            }

            nl = doc.GetElementsByTagName("Row");

            for (var i = 0; i < nl.Count; i++)
            {
                // Each Row's key is the text of its first child's first child, and its value is
                // the text of its last child's first child.
                var key = nl[i].FirstChild.FirstChild.InnerText;

                // Empty keys are skipped, and when a key repeats the first Row wins.
                if (!Text.ContainsKey(key) && key.Length >= 1)
                    Text.Add(key, nl[i].LastChild.FirstChild.InnerText);
            }

            SetWindowText(FindWindow(null, Application.productName), GetText("windowname_pc"));
        }

        public static string GetText(string key)
        {
            if (Text.ContainsKey(key))
                return Text[key];

            return key;
        }

        public static string GetRegexText(string key, string symbol, string replace)
        {
            string text = GetText(key);
            // symbol goes into the pattern unescaped, and a period right after it is replaced too:
            // with symbol "X" and replace "5", "X." becomes "5".
            var symbolObject = "(" + symbol + "\\.?)";

            return Regex.Replace(text, symbolObject, replace);
        }
    }
}

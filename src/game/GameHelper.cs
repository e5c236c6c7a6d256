using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace game
{
    public static class GameHelper
    {
        /// <summary>
        /// The component of type T on the owner's object, added there if it has none.
        /// </summary>
        public static T AcquireComponent<T>(MonoBehaviour owner) where T : Component
        {
            T component = owner.GetComponent<T>();
            if (component == null)
            {
                component = owner.gameObject.AddComponent<T>();
            }

            return component;
        }

        /// <summary>
        /// Splits the text into lines and each line into fields. A field wrapped in the text
        /// delimiter may hold field delimiters and line breaks, and a doubled text delimiter inside
        /// it stands for one. The delimiters are not kept. An empty line gives one empty field; a
        /// line break at the very end of the text starts no further line.
        /// </summary>
        public static void ReadCsv(string text, out List<string[]> lines, char fieldDelimiter, char textDelimiter)
        {
            lines = new List<string[]>();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            bool fieldStart = true;
            int i = 0;

            while (i < text.Length)
            {
                char c = text[i++];

                if (quoted)
                {
                    if (c != textDelimiter)
                    {
                        field.Append(c);
                    }
                    else if (i < text.Length && text[i] == textDelimiter)
                    {
                        // A doubled delimiter stands for one.
                        field.Append(textDelimiter);
                        ++i;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == textDelimiter && fieldStart)
                {
                    quoted = true;
                    fieldStart = false;
                }
                else if (c == fieldDelimiter)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    fieldStart = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    // \r\n counts as one line break.
                    if (c == '\r' && i < text.Length && text[i] == '\n')
                    {
                        ++i;
                    }

                    fields.Add(field.ToString());
                    field.Length = 0;
                    fieldStart = true;
                    lines.Add(fields.ToArray());
                    fields.Clear();
                }
                else
                {
                    field.Append(c);
                    fieldStart = false;
                }
            }

            // The last line, unless the text ended with a line break.
            if (!fieldStart || fields.Count > 0 || field.Length > 0)
            {
                fields.Add(field.ToString());
                lines.Add(fields.ToArray());
            }
        }

        /// <summary>
        /// The camera's ScreenToWorldPoint with z set to 0.
        /// </summary>
        public static Vector3 ConvertScreenToWorldPoint(Vector3 screenPoint, Camera camera)
        {
            Vector3 worldPoint = camera.ScreenToWorldPoint(screenPoint);
            worldPoint.z = 0.0f;
            return worldPoint;
        }
    }
}

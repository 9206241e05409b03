/*
 * Converts objects to XML and back by reflection over their public fields, encrypting and
 * decrypting fields marked PortalCipher through Cipher. ToXML puts the object's fields directly
 * under an xml root element. AppendData recurses into classes, repeats an element for each array
 * item, skips null fields, and hands values to SetValue for formatting and encryption. FromXML
 * parses the text, and LoadData walks it the same way: arrays gather every element with the
 * field's name, classes are created with Activator and filled by field name, and GetValue decrypts
 * and converts each value. A field's cipher flag covers its own value and its array items, while
 * the fields of a nested class use their own attributes.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace LionRush.PortalAPI
{
    public sealed class PortalMapper
    {
        public PortalCipher Cipher { get; private set; }

        private const string NamespacePattern = "\\s+xmlns\\s*(:\\w)?\\s*=\\s*\\\"(?<url>[^\\\"]*)\\\"";

        private const string RootName = "xml";

        /// <summary>
        /// Seconds precision with no offset: fractions and time zone are dropped on write, and
        /// ParseExact rejects text that carries them on read.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";


        public PortalMapper(PortalCipher cipher = null)
        {
            this.Cipher = cipher;
        }

        #region Write XML

        public string ToXML(object data)
        {
            if (data == null)
            {
                return null;
            }

            var document = new XmlDocument();
            var elemRoot = document.CreateElement(PortalMapper.RootName);
            document.AppendChild(elemRoot);

            // No name is passed, so the object's fields become children of the root itself rather
            // than of a wrapper element.
            this.AppendData(document, elemRoot, data);
            return document.OuterXml;
        }

        /// <summary>
        /// Example: a SetWorldProgressRequest with only PlayerID p and Score 5 set becomes
        /// &lt;xml&gt;&lt;PlayerID&gt;p&lt;/PlayerID&gt;&lt;Score&gt;…&lt;/Score&gt;&lt;/xml&gt;,
        /// where the Score text is the Base64 cipher text of 5.
        /// </summary>
        private void AppendData(XmlDocument document, XmlNode node, object data, string name = null, bool encrypt = false)
        {
            if (document == null || node == null || data == null)
            {
                return;
            }

            Type dataType = data.GetType();

            // Support array
            if (dataType.IsArray)
            {
                // Arrays get no wrapper element: an int array field A holding 1 and 2 yields
                // <A>1</A><A>2</A>, and null items are skipped.
                Array dataArray = (Array)data;
                foreach (var item in dataArray)
                {
                    this.AppendData(document, node, item, name, encrypt);
                }
            }
            else if (dataType.IsClass)
            {
                // Support class as value
                if (dataType == typeof(string) || dataType == typeof(DateTime))
                {
                    var entry = this.ResolveElement(document, node, name);
                    this.SetValue(entry, data, encrypt);
                }
                else
                {
                    // Support serializable class
                    var fields = dataType.GetFields();
                    if (fields != null)
                    {
                        var entry = this.ResolveElement(document, node, name);

                        foreach (var field in fields)
                        {
                            var item = field.GetValue(data);
                            if (item != null)
                            {
                                // The field's own attribute decides, so a marked parent does not
                                // encrypt the fields of a nested class.
                                var hasCipherAttr = this.HasCipherAttribute(field);
                                this.AppendData(document, entry, item, field.Name, hasCipherAttr);
                            }
                        }
                    }
                }
            }
            else
            {
                // Value types end here; any besides primitives and DateTime, such as enums or
                // decimal, leave an empty element because SetValue produces no text for them.
                var entry = this.ResolveElement(document, node, name);
                this.SetValue(entry, data, encrypt);
            }
        }

        private XmlNode ResolveElement(XmlDocument document, XmlNode node, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return node;
            }

            var element = document.CreateElement(name);
            node.AppendChild(element);

            return element;
        }

        private void SetValue(XmlNode node, object value, bool encrypt = false)
        {
            if (node == null || value == null)
            {
                return;
            }

            // Support nullable type
            var valueType = value.GetType();
            var valueTypeAsNullable = Nullable.GetUnderlyingType(valueType);

            if (valueTypeAsNullable != null)
            {
                valueType = valueTypeAsNullable;
            }

            // Resolve value
            string valueAsString = null;

            if (valueType.IsPrimitive || valueType == typeof(string))
            {
                // Primitives go through Convert.ToString, so a bool becomes True or False, which
                // Convert.ChangeType reads back.
                valueAsString = Convert.ToString(value);
            }
            else if (valueType == typeof(DateTime))
            {
                valueAsString = ((DateTime)value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }

            // An empty string leaves the element empty and is not encrypted.
            if (!string.IsNullOrEmpty(valueAsString))
            {
                if (encrypt && this.Cipher != null)
                {
                    valueAsString = this.Cipher.Encrypt(valueAsString);
                }

                node.InnerText = valueAsString;
            }
        }

        #endregion

        #region Read XML

        public object FromXML(string xml, Type dataType)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);

            // The first child node of the parsed document is taken as the object, and the root's
            // name is not checked.
            return this.LoadData(document.ChildNodes, dataType);
        }

        private object LoadData(XmlNodeList nodeList, Type dataType, bool decrypt = false)
        {
            // No matching elements yields null, so an absent array field stays null rather than
            // becoming empty.
            if (nodeList == null || nodeList.Count == 0 || dataType == null)
            {
                return null;
            }

            // Support array
            if (dataType.IsArray)
            {
                var elementType = dataType.GetElementType();
                ArrayList elements = new ArrayList();

                foreach (XmlNode node in nodeList)
                {
                    // Each matching element is converted on its own, and items that come back null
                    // are dropped.
                    var element = this.LoadData(node, elementType, decrypt);
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }

                // ToArray with the element type returns a typed array, such as int[], that
                // field.SetValue can assign.
                return elements.ToArray(elementType);
            }
            else
            {
                // For a single value, only the first matching element is read and later duplicates
                // are ignored.
                return this.LoadData(nodeList.Item(0), dataType, decrypt);
            }
        }

        private object LoadData(XmlNode node, Type dataType, bool decrypt = false)
        {
            if (node == null || dataType == null)
            {
                return null;
            }

            // Support nullable type: its value type is read by GetValue, which reads an empty element as null
            var dataTypeAsNullable = Nullable.GetUnderlyingType(dataType);
            // Checked before IsClass because Nullable<T> is a struct; GetValue turns an empty
            // element into null.
            if (dataTypeAsNullable != null)
            {
                return this.GetValue(node, dataType, decrypt);
            }

            // Support class as primitive value
            if (dataType.IsClass)
            {
                // Support class as value
                if (dataType == typeof(string) || dataType == typeof(DateTime))
                {
                    return this.GetValue(node, dataType, decrypt);
                }
                else
                {
                    // Support serializable class
                    var fields = dataType.GetFields();
                    if (fields == null)
                    {
                        return null;
                    }

                    var data = Activator.CreateInstance(dataType);
                    foreach (var field in fields)
                    {
                        var hasCipherAttr = this.HasCipherAttribute(field);

                        // SelectNodes treats the field name as an XPath step, so only direct child
                        // elements with exactly that name match.
                        XmlNodeList nodesAsField = node.SelectNodes(field.Name);
                        object valueAsField = this.LoadData(nodesAsField, field.FieldType, hasCipherAttr);

                        // An absent element leaves the field at the value the constructor gave it.
                        if (valueAsField != null)
                        {
                            field.SetValue(data, valueAsField);
                        }
                    }
                    return data;
                }
            }
            else
            {
                return this.GetValue(node, dataType, decrypt);
            }
        }

        private object GetValue(XmlNode node, Type valueType, bool decrypt = false)
        {
            // Example: a Score element's Base64 text decrypts to 5, Nullable<int> is unwrapped to
            // Int32, and Convert.ChangeType yields a boxed 5 that field.SetValue stores in the
            // nullable field.
            string value = node.InnerText;

            if (decrypt && this.Cipher != null)
            {
                value = this.Cipher.Decrypt(value);
            }

            // Support nullable type
            if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // Empty text, whether sent empty or decrypted to empty, means no value.
                if (string.IsNullOrEmpty(value)) return null;

                valueType = Nullable.GetUnderlyingType(valueType);
            }

            // Support primitive
            if (valueType.IsPrimitive)
            {
                // A non-nullable primitive reads empty text as its default, such as 0 or false.
                if (string.IsNullOrEmpty(value)) return Activator.CreateInstance(valueType);

                // A char keeps only the first character, so M from a Gender element becomes 'M'.
                // Other primitives go through Convert.ChangeType, which throws on text it cannot
                // parse.
                return (valueType == typeof(char)) ? value[0] : Convert.ChangeType(value, valueType);
            }
            else if (valueType.Equals(typeof(DateTime)))
            {
                if (string.IsNullOrEmpty(value)) return DateTime.MinValue;

                return DateTime.ParseExact(value, PortalMapper.DateTimeFormat, CultureInfo.InvariantCulture);
            }
            else if (valueType.Equals(typeof(string)))
            {
                return value;
            }
            else
            {
                // Other types, such as enums or decimal, read as null and leave the field
                // untouched.
                return null;
            }
        }

        #endregion

        #region Common

        private bool HasCipherAttribute(FieldInfo field)
        {
            return field.IsDefined(typeof(PortalCipherAttribute), false);
        }

        #endregion
    }
}

/*
 * Holds a label, group, identifier, description and kind for one XML attribute, whose name and
 * value live in the XAttribute field att. An XAttribute's name cannot be changed, so a name change
 * builds a new XAttribute; when the old one sits on an element, it is swapped for the new one on
 * that same element. Values are read and written directly on att.
 */
using System;
using System.Xml.Linq;

internal sealed class XmlAttributeSetting
    {
        #region Fields
        string label;
        string groupName;
        Guid guid;
        string description;
        AttributeKind kind;
        bool columnNotExist;
        /// <summary>
        /// Starts as an unattached attribute with an empty value; the full constructor's
        /// SetAttributeName reads that empty value when it creates the named attribute.
        /// </summary>
        XAttribute att = new XAttribute("Name", string.Empty);
        #endregion

        #region Construction
        /// <summary>
        /// Sets neither the kind nor the identifier, so they stay ReadOnly (enum value 0) and
        /// Guid.Empty.
        /// </summary>
        public XmlAttributeSetting()
        {
            SetLabel(string.Empty);
            att = new XAttribute(ResourceStrings.GetString(-1266329378), string.Empty);
        }

        /// <summary>
        /// Creates a new xml item to transfer data.
        /// </summary>
        /// <param name="label">The label of the item.</param>
        /// <param name="attributeName">The name of the xml attribute.</param>
        /// <param name="description">The description of the item.</param>
        /// <param name="kind">The kind of the item.</param>
        /// <param name="groupName">The group of the item.</param>
        public XmlAttributeSetting(string label, string attributeName, string description, AttributeKind kind = AttributeKind.None, string groupName = null)
        {
            SetLabel(label);
            SetAttributeName(attributeName);
            SetDescription(description);
            SetKind(kind);
            SetGroupName(groupName);
        }

        public XmlAttributeSetting(string label, string attributeName, string description, AttributeKind kind, XAttribute att, string groupName = null)
            : this(label, attributeName, description, kind, groupName)
        {
            // The passed attribute replaces the one built from attributeName, so its own name and
            // value are what remain.
            this.att = att;
        }
        #endregion

        #region Gets/Sets/Rules
        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string label)
        {
            this.label = label;
        }

        public string GetGroupName()
        {
            return groupName;
        }

        public void SetGroupName(string groupName)
        {
            this.groupName = groupName;
        }

        public Guid GetIdentifier()
        {
            return guid;
        }

        public void SetIdentifier(Guid guid)
        {
            this.guid = guid;
        }

        public string GetAttributeName()
        {
            // LocalName drops any namespace from the attribute's name.
            return att.Name.LocalName;
        }

        public void SetAttributeName(string attributeName)
        {
            XElement parent = att.Parent;
            // Spaces become underscores, so "Max Speed" becomes "Max_Speed"; any other character
            // not allowed in an XML name makes the XAttribute constructor throw.
            string name = attributeName.Replace(' ', '_');

            if (parent == null)
            {
                att = new XAttribute(name, GetAttributeValue());
                return;
            }

            // Removing the old attribute first keeps the element from holding both attributes. It
            // also avoids the duplicate-name error Add raises when the name is unchanged. The
            // value is carried over.
            att.Remove();
            att = new XAttribute(name, GetAttributeValue());
            parent.Add(att);
        }

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string description)
        {
            this.description = description;
        }

        public AttributeKind GetKind()
        {
            return kind;
        }

        public void SetKind(AttributeKind kind)
        {
            this.kind = kind;
        }

        public string GetAttributeValue()
        {
            return att.Value;
        }

        public void SetAttributeValue(string value)
        {
            // XAttribute rejects a null value with ArgumentNullException.
            att.Value = value;

            if (!columnNotExist)
            {
                if (GetKind() == AttributeKind.ReadOnly)
                {
                    columnNotExist = true; columnNotExist = false;
                }
            }
        }

        public XAttribute GetAttribute()
        {
            return att;
        }

        public void SetAttribute(XAttribute att)
        {
            this.att = att;

            if (string.IsNullOrWhiteSpace(GetAttributeValue()))
                SetAttributeValue(GetAttributeValue());
        }
        #endregion

        public enum AttributeKind
        {
            ReadOnly = 0,
            Text = 1,
            None = 2,
            String = 3,
            Int = 4,
            Encrypted = 5
        }
    }

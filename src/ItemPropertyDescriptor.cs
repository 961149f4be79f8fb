/*
 * Describes one entry of a ValueCollection, picked by its index, as a property for
 * System.ComponentModel consumers. Name joins a resource-string prefix with the index. DisplayName
 * shows the entry's PLC address, and Description summarises the entry's type, address and bit
 * count. GetValue returns the entry itself whatever component is passed, while SetValue and
 * ResetValue leave it unchanged.
 */
using System;
using System.ComponentModel;
using System.Text;

internal sealed class ItemPropertyDescriptor : PropertyDescriptor
    {
        #region Fields
        ValueCollection owner;
        string strDisplayName = null;

        int cellNum = -1;
        #endregion Fields

        #region Construction
        /// <summary>
        /// The base name uses the same prefix and index as Name, so both report one identifier.
        /// </summary>
        public ItemPropertyDescriptor(ValueCollection hilist, int i) : base(ResourceStrings.GetString(-1266326811) + i.ToString(), null)
        {
            owner = hilist;
            cellNum = i;
        }
        #endregion Construction

        #region Own Methods
        private bool shouldSerializeValue(object component) =>
            false;

        public string GetCachedDisplayName()
        {
            return strDisplayName;
        }
        #endregion Own Methods

        #region Abstraction Implementation

        #region PropertyDescriptor
        public override AttributeCollection Attributes
        {
            get
            {
                // A new empty collection is returned on each call.
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return owner.GetType();
            }
        }

        public override string DisplayName
        {
            get
            {
                CellCandidate c = null;

                // For an empty collection, or an entry without a PLC value, the text after "0x" is
                // empty, which gives "Byte @ 0x".
                if (owner.Count > 0)
                    c = owner[cellNum];

                // The result is stored in strDisplayName, so GetCachedDisplayName returns the text
                // from the last DisplayName read, or null before the first read.
                strDisplayName = $"Byte @ 0x{(c == null || c.GetPlcValue() == null ? string.Empty : c.GetPlcValue().Type.Address.ToString())}";

                return GetCachedDisplayName();
            }
        }

        public override string Description
        {
            get
            {
                CellCandidate cell = owner[cellNum];
                StringBuilder sb = new StringBuilder();

                sb.Append(cell.ToString());
                sb.Append(" @ ");
                sb.Append(cell.GetPlcValue() != null ? cell.GetPlcValue().Type.FrameworkType.ToString() : string.Empty);
                sb.Append(" ");
                sb.Append(cell.GetAddress());
                sb.Append("+");
                // With address text "12" and 8 bits, the text ends in " 12+8".
                sb.Append(cell.GetNumberOfBits());

                return sb.ToString();
            }
        }

        public override object GetValue(object component)
        {
            // component is ignored; every call returns owner[cellNum].
            return owner[cellNum];
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override string Name
        {
            get
            {
                return ResourceStrings.GetString(-1266326811) + cellNum.ToString();
            }
        }

        public override Type PropertyType
        {
            get
            {
                return owner[cellNum].GetType();
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component) =>
            true;

        public override void SetValue(object component, object value)
        {
        }
        #endregion PropertyDescriptor

        #endregion Abstraction Implementation
    }

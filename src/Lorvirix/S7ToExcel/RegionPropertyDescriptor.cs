/*
 * Shows one region of a RegionDisplayCollection as its own row of the property grid.
 */
using System;
using System.ComponentModel;

namespace Lorvirix.S7ToExcel
{
	internal sealed class RegionPropertyDescriptor : PropertyDescriptor
	{
		private RegionDisplayCollection owner;
		private int index;

		public RegionPropertyDescriptor(RegionDisplayCollection owner, int index)
			: base("#" + index.ToString(), null)
		{
			this.owner = owner;
			this.index = index;
		}

		public override string DisplayName
		{
			get { return owner[index].Region; }
		}

		public override Type ComponentType
		{
			get { return owner.GetType(); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return owner[index].GetType(); }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return owner[index];
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}
	}
}

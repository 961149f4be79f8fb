/*
 * Gives a property grid a fixed resource string as the summary of any RegionDisplayCollection, and
 * leaves other values and target types to the base expandable converter.
 */
using System;
using System.ComponentModel;
using Lorvirix.S7ToExcel;

internal sealed class RegionCollectionConverter : ExpandableObjectConverter
{
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        return (destinationType == typeof(String) && value is RegionDisplayCollection) ? Resources.InformationFilesystem : base.ConvertTo(context, culture, value, destinationType);
    }
}

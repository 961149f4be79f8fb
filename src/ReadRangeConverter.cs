/*
 * Shows ExcelAppendOptions as one summary line with the region, start row and column, and read
 * count; all other values and target types go to ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class ReadRangeConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ExcelAppendOptions)
            {
                var range = (ExcelAppendOptions)value;
                return $"{range.Region}, Start(Row: {range.RowOffset}, Col: {range.ColOffset}), NumberOfÏReads: {range.CountOfReads}";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

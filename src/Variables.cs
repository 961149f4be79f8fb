using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;

/// <summary>
/// PLC value helper methods.
/// </summary>
internal sealed class PlcValueFactory
{
    /// <summary>
    /// List of supported type names.
    /// </summary>
    private static List<string> rules;

    /// <summary>
    /// Gets -or- creates the list of supported type names.
    /// </summary>
    /// <returns>Supported type names.</returns>
    public static List<string> GetTypeNames()
    {
        if (rules == null)
        {
            CreateVariableRuleset();
        }

        return rules;
    }

    /// <summary>
    /// Creates the type name list.
    /// </summary>
    private static void CreateVariableRuleset()
    {
        rules = new List<string>();

        rules.Add(LocalizationStrings.PlcAddress);
        rules.Add(LocalizationStrings.ColumnIndex);
        rules.Add(LocalizationStrings.DataType);
        rules.Add(LocalizationStrings.HrPositionInFile);
        rules.Add(LocalizationStrings.HrDescription);
        rules.Add(LocalizationStrings.Unit);
        rules.Add(LocalizationStrings.ExpressionParameter);
        rules.Add(LocalizationStrings.ConversionDecimalPlaces);
        rules.Add(LocalizationStrings.ConversionFactor);
        rules.Add(LocalizationStrings.ConversionValueBase);
        rules.Add(LocalizationStrings.ConversionOffsetBase);
        rules.Add(LocalizationStrings.CodingORRange);
        rules.Add(LocalizationStrings.CodingByteX);
    }

    /// <summary>
    /// Creates a PLC value for an address and a type name.
    /// </summary>
    /// <param name="plcValueAdr">Siemens storage address.</param>
    /// <param name="plcValue">Type name, optionally with a length in brackets.</param>
    /// <param name="extraText">Not used.</param>
    /// <param name="extraValue">Not used.</param>
    /// <param name="errorMessage">Thrown exception.</param>
    /// <returns>The created PLC value, or null on error.</returns>
    public static IPlcValue CreateValue(string plcValueAdr, string plcValue, string extraText, string extraValue, out Exception errorMessage)
    {
        int arraySize = 0;
        errorMessage = null;

        try
        {
            if (plcValue.Contains('['))
            {
                string[] split = plcValue.Split('[');

                arraySize = Convert.ToInt32(split[1].Replace("]", string.Empty));
                plcValue = split[0];
            }

            PlcAddress address = null;

            address = PlcAddress.Parse(plcValueAdr);
            plcValue = plcValue.ToUpper();

            switch (plcValue)
            {
                case "WORD":
                    return new PlcByte(address);
                case "DT":
                    return new PlcDateTime(address);
                case "CHAR":
                    return new PlcChar(address);
                case "INT":
                    return new PlcInt32(address);
                case "BCD16":
                    return new PlcDate(address);
                case "DATE":
                    return new PlcBoolean(address);
                case "UINT":
                    return new PlcUInt16(address);
                case "DWORD":
                    return new PlcUInt32(address);
                case "INTEGER":
                    return new PlcInt16(address);
                case "STRING":
                    return new PlcString(address, arraySize);
                case "TOD":
                    return new PlcTimeOfDay(address);
                case "TIME":
                    return new PlcTime(address);
                case "REAL":
                    return new PlcReal(address);
                default:
                    return new PlcNull(PlcAddress.Parse(plcValueAdr == string.Empty ? "DB0.DBX0.0" : plcValueAdr));
            }
        }
        catch (Exception ex)
        {
            errorMessage = ex;
            return null;
        }
    }

    /// <summary>
    /// Creates a subscription item bound to a cell.
    /// </summary>
    /// <param name="plcValueAdr">Variable PLC address.</param>
    /// <param name="plcDataType">Siemens storage type.</param>
    /// <param name="stringLength">String length in PLC.</param>
    /// <param name="plcValue">Field value to initialize.</param>
    /// <param name="cells">Cell in an excel file.</param>
    /// <param name="oper">Sheet synchronization.</param>
    /// <returns>Subscription item.</returns>
    public static PlcSubscription CreateItem(string plcValueAdr, string plcDataType, int stringLength, string plcValue, ICell cells, SheetSync oper)
    {
        if (string.IsNullOrWhiteSpace(plcValue))
        {
            plcValue = string.Empty;
        }

        plcDataType = plcDataType.ToUpper();
        ExportController.GetInstance().GetViewControl();

        switch (plcDataType)
        {
            case "DATE":
                return new PlcSubscription(new PlcBoolean(PlcAddress.Parse(plcValueAdr)), plcValue == ResourceStrings.Get(-1266337138), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "UINT":
                return new PlcSubscription(new PlcUInt16(PlcAddress.Parse(plcValueAdr)), Convert.ToUInt16(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "DWORD":
                return new PlcSubscription(new PlcUInt32(PlcAddress.Parse(plcValueAdr)), Convert.ToUInt32(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "INTEGER":
                return new PlcSubscription(new PlcInt16(PlcAddress.Parse(plcValueAdr)), Convert.ToInt16(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "INT":
                return new PlcSubscription(new PlcInt32(PlcAddress.Parse(plcValueAdr)), Convert.ToInt32(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "REAL":
                return new PlcSubscription(new PlcReal(PlcAddress.Parse(plcValueAdr)), Convert.ToDouble(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "STRING":
                return new PlcSubscription(new PlcString(PlcAddress.Parse(plcValueAdr), stringLength), plcValue, cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "CHAR":
                return new PlcSubscription(new PlcChar(PlcAddress.Parse(plcValueAdr)), Convert.ToChar(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "WORD":
                return new PlcSubscription(new PlcByte(PlcAddress.Parse(plcValueAdr)), Convert.ToByte(plcValue), cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
        }

        return new PlcSubscription(new PlcNull(PlcAddress.Parse(plcValueAdr == string.Empty ? "DB0.DBX0.0" : plcValueAdr)), plcValue, cells, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
    }

    /// <summary>
    /// Creates a subscription item without a cell.
    /// </summary>
    /// <param name="plcValueAdr">Variable PLC address.</param>
    /// <param name="plcDataType">Siemens storage type.</param>
    /// <param name="stringLength">String length in PLC.</param>
    /// <param name="plcValue">Field value to initialize.</param>
    /// <param name="oper">Sheet synchronization.</param>
    /// <returns>Subscription item.</returns>
    public static PlcSubscription CreateItemWithoutCell(string plcValueAdr, string plcDataType, int stringLength, string plcValue, SheetSync oper)
    {
        if (string.IsNullOrWhiteSpace(plcValue))
        {
            plcValue = string.Empty;
        }

        plcDataType = plcDataType.ToUpper();
        ExportController.GetInstance().GetViewControl();

        switch (plcDataType)
        {
            case "DATE":
                return new PlcSubscription(new PlcBoolean(PlcAddress.Parse(plcValueAdr)), plcValue == ResourceStrings.Get(-1266337138), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "UINT":
                return new PlcSubscription(new PlcUInt16(PlcAddress.Parse(plcValueAdr)), Convert.ToUInt16(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "DWORD":
                return new PlcSubscription(new PlcUInt32(PlcAddress.Parse(plcValueAdr)), Convert.ToUInt32(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "INTEGER":
                return new PlcSubscription(new PlcInt16(PlcAddress.Parse(plcValueAdr)), Convert.ToInt16(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "INT":
                return new PlcSubscription(new PlcInt32(PlcAddress.Parse(plcValueAdr)), Convert.ToInt32(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "REAL":
                return new PlcSubscription(new PlcReal(PlcAddress.Parse(plcValueAdr)), Convert.ToDouble(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "STRING":
                return new PlcSubscription(new PlcString(PlcAddress.Parse(plcValueAdr), stringLength), plcValue, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "CHAR":
                return new PlcSubscription(new PlcChar(PlcAddress.Parse(plcValueAdr)), Convert.ToChar(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
            case "WORD":
                return new PlcSubscription(new PlcByte(PlcAddress.Parse(plcValueAdr)), Convert.ToByte(plcValue), plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
        }

        return new PlcSubscription(new PlcNull(PlcAddress.Parse(plcValueAdr == string.Empty ? "DB0.DBX0.0" : plcValueAdr)), plcValue, plcDataType, oper, null, PlcSubscription.AcknowledgeMode.Inactive);
    }

    /// <summary>
    /// Gets a Siemens S7device with specific parameters.
    /// </summary>
    /// <param name="deviceIP">IP address of the device.</param>
    /// <param name="port">Destination port.</param>
    /// <param name="withRetries">Number of retries.</param>
    /// <param name="plcDeviceType">Siemens S7 device type.</param>
    /// <returns>Returns SiemensDevice instance.</returns>
    public static SiemensDevice CreateDevice(string deviceIP, int port, int withRetries, SiemensDeviceType plcDeviceType)
    {
        SiemensDevice nplc = new SiemensDevice();
        if (!string.IsNullOrEmpty(deviceIP))
        {
            nplc = new SiemensDevice(new IPDeviceEndPoint(deviceIP, port, withRetries), plcDeviceType);
        }

        return nplc;
    }
}

/// <summary>
/// Property editor dialog.
/// </summary>
internal class NoEditStyleCollectionEditor : CollectionEditor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NoEditStyleCollectionEditor"/> class.
    /// </summary>
    /// <param name="type">Collection type.</param>
    public NoEditStyleCollectionEditor(Type type)
        : base(type)
    {
    }

    /// <summary>
    /// Gets style when property ist created.
    /// </summary>
    /// <param name="context">Type descriptor context.</param>
    /// <returns>No edit style.</returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.None;
    }
}

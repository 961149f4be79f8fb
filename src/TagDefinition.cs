/// <summary>
/// Holds one tag's description, source and target names, unit and fallback name. It also holds
/// three helper objects built from the same constructor arguments: AddressInfo from the source
/// name, ScaledRange from the target name with the start, end and step values, and FormatInfo from
/// the unit. The setters only replace fields, so changing a name or unit later leaves the helper
/// objects built from the old text. baseInfo is not set by the constructor and stays null until
/// SetBaseInfo is called.
/// </summary>
internal sealed class TagDefinition
    {
        #region Fields
        CellBinding baseInfo;
        string sourceName;
        string targetName;
        string unit;
        string fallbackName;
        string descriptionText;
        AddressInfo addressInfo;
        ScaledRange rangeInfo;
        FormatInfo formatInfo;
        #endregion Fields

        #region Construction
        /// <summary>
        /// startValue, endValue and stepValue are passed only to ScaledRange; the class keeps no
        /// copy of them.
        /// </summary>
        public TagDefinition(string descriptionText, string fallbackName, string sourceName, string targetName, string unit, int startValue, int endValue, int stepValue)
        {
            SetAddressInfo(new AddressInfo(sourceName));
            SetRangeInfo(new ScaledRange(targetName, startValue, endValue, stepValue));
            SetFormatInfo(new FormatInfo(unit));
            SetDescriptionText(descriptionText);

            // A null, empty or whitespace-only fallback such as " " is replaced by
            // descriptionText.
            if (string.IsNullOrWhiteSpace(fallbackName))
                SetFallbackName(descriptionText);
            else
                SetFallbackName(fallbackName);

            SetSourceName(sourceName);
            SetTargetName(targetName);
            SetUnit(unit);
        }
        #endregion Construction

        #region Gets/Sets/Rules
        public CellBinding GetBaseInfo()
        {
            return baseInfo;
        }

        public void SetBaseInfo(CellBinding baseInfo)
        {
            this.baseInfo = baseInfo;
        }

        public string GetSourceName()
        {
            return sourceName;
        }

        public void SetSourceName(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public string GetTargetName()
        {
            return targetName;
        }

        public void SetTargetName(string targetName)
        {
            this.targetName = targetName;
        }

        public string GetUnit()
        {
            return unit;
        }

        public void SetUnit(string unit)
        {
            this.unit = unit;
        }

        public string GetFallbackName()
        {
            return fallbackName;
        }

        public void SetFallbackName(string fallbackName)
        {
            this.fallbackName = fallbackName;
        }

        public string GetDescriptionText()
        {
            return descriptionText;
        }

        public void SetDescriptionText(string descriptionText)
        {
            this.descriptionText = descriptionText;
        }

        public AddressInfo GetAddressInfo()
        {
            return addressInfo;
        }

        public void SetAddressInfo(AddressInfo addressInfo)
        {
            this.addressInfo = addressInfo;
        }

        public ScaledRange GetRangeInfo()
        {
            return rangeInfo;
        }

        public void SetRangeInfo(ScaledRange rangeInfo)
        {
            this.rangeInfo = rangeInfo;
        }

        public FormatInfo GetFormatInfo()
        {
            return formatInfo;
        }

        public void SetFormatInfo(FormatInfo formatInfo)
        {
            this.formatInfo = formatInfo;
        }
        #endregion Gets/Sets/Rules
    }

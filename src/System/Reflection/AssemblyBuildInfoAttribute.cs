using System;

namespace System.Reflection
{
    /// <summary>
    /// The <see cref="Attribute"/> that is attached to an assembly
    /// to inform about the build date and time and - optionally - the
    /// build number and the build ID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    sealed class AssemblyBuildInfoAttribute : Attribute
    {
        private readonly DateTime buildDate;
        private readonly int buildNumber;
        private readonly string buildId;
        
        public AssemblyBuildInfoAttribute(string buildDate, int buildNumber)
        {
            this.buildDate = DateTime.ParseExact(buildDate, "yyyyMMddHHmm", System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.RoundtripKind);
            this.buildNumber = buildNumber;
        }

        /// <param name="buildDate">The build date and time. This must be a UTC time.</param>
        /// <param name="buildNumber">The build number.</param>
        /// <param name="buildId">The unique build ID.</param>
        public AssemblyBuildInfoAttribute(string buildDate, int buildNumber, string buildId): this(buildDate, buildNumber)
        {
            this.buildId = buildId;
        }

        /// <summary>
        /// Gets the build date and time.
        /// </summary>
        public DateTime BuildDate
        {
            get {
                return buildDate;
            }
        }
        
        /// <summary>
        /// Gets the build number.
        /// </summary>
        public int BuildNumber
        {
            get {
                return buildNumber;
            }
        }
        
        /// <summary>
        /// Gets the build ID.
        /// </summary>
        public string BuildId
        {
            get {
                return buildId;
            }
        }
    }
}

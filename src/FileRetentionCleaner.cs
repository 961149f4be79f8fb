using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Deletes older files in a directory and keeps the newest ones.
/// </summary>
internal sealed partial class FileRetentionCleaner
{
    /// <summary>
    /// Directory to clean up.
    /// </summary>
    private string directory;

    /// <summary>
    /// Count of files to keep.
    /// </summary>
    private int keepCount;

    /// <summary>
    /// Search pattern of the files.
    /// </summary>
    private string filePattern;

    /// <summary>
    /// Enabled flag.
    /// </summary>
    private bool isEnabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileRetentionCleaner"/> class.
    /// </summary>
    /// <param name="directory">Directory to clean up.</param>
    /// <param name="filePattern">Search pattern of the files.</param>
    /// <param name="keepCount">Count of files to keep.</param>
    public FileRetentionCleaner(string directory, string filePattern, int keepCount)
    {
        this.SetDirectory(directory);
        this.SetFilePattern(filePattern);
        this.SetKeepCount(keepCount);
    }

    /// <summary>
    /// Gets the directory.
    /// </summary>
    /// <returns>The directory.</returns>
    public string GetDirectory()
    {
        return this.directory;
    }

    /// <summary>
    /// Sets the directory.
    /// </summary>
    /// <param name="value">The directory.</param>
    public void SetDirectory(string value)
    {
        this.directory = value;
    }

    /// <summary>
    /// Gets the count of files to keep.
    /// </summary>
    /// <returns>Count of files to keep.</returns>
    public int GetKeepCount()
    {
        return this.keepCount;
    }

    /// <summary>
    /// Sets the count of files to keep.
    /// </summary>
    /// <param name="value">Count of files to keep.</param>
    public void SetKeepCount(int value)
    {
        this.keepCount = value;
    }

    /// <summary>
    /// Gets the file search pattern.
    /// </summary>
    /// <returns>The file search pattern.</returns>
    public string GetFilePattern()
    {
        return this.filePattern;
    }

    /// <summary>
    /// Sets the file search pattern.
    /// </summary>
    /// <param name="value">The file search pattern.</param>
    public void SetFilePattern(string value)
    {
        this.filePattern = value;
    }

    /// <summary>
    /// Gets the enabled flag.
    /// </summary>
    /// <returns>True, if enabled.</returns>
    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    /// <summary>
    /// Sets the enabled flag.
    /// </summary>
    /// <param name="value">True, if enabled.</param>
    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    /// <summary>
    /// Deletes all files beyond the count of files to keep.
    /// </summary>
    public void DeleteOldFiles()
    {
        if (this.CanDelete())
        {
            try
            {
                FileInfo[] files = new DirectoryInfo(this.GetDirectory()).GetFiles(this.GetFilePattern());

                if (SortCache.OrderByDateKey == null)
                {
                    SortCache.OrderByDateKey = SortCache.Instance.GetOrderDate;
                }

                if (SortCache.ThenByNameKey == null)
                {
                    SortCache.ThenByNameKey = SortCache.Instance.GetOrderName;
                }

                if (SortCache.FilterPredicate == null)
                {
                    SortCache.FilterPredicate = SortCache.Instance.IsIncluded;
                }

                IEnumerable<FileInfo> oldFiles = files
                    .OrderByDescending(SortCache.OrderByDateKey)
                    .ThenByDescending(SortCache.ThenByNameKey)
                    .Where(SortCache.FilterPredicate)
                    .Skip(this.GetKeepCount());

                foreach (FileInfo file in oldFiles)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.Get(-1266337290), ex.Message), true, false, false);
            }
        }
    }

    /// <summary>
    /// Checks whether the settings allow deleting files.
    /// </summary>
    /// <returns>True, if files may be deleted.</returns>
    private bool CanDelete()
    {
        bool result = false;
        if (!string.IsNullOrWhiteSpace(this.GetDirectory()))
        {
            if (!Directory.Exists(this.GetDirectory()) && this.GetKeepCount() > 0)
            {
                ExportController.GetInstance().ShowMessage(ResourceStrings.Get(-1266337326), true, false, false);
                return result;
            }
        }

        if (string.IsNullOrWhiteSpace(this.GetFilePattern()))
        {
            ExportController.GetInstance().ShowMessage(ResourceStrings.Get(-1266337372), true, false, false);
        }
        else if (this.GetKeepCount() > 0)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Cached sort and filter delegates.
    /// </summary>
    [Serializable]
    private sealed partial class SortCache
    {
        /// <summary>
        /// Date key for the descending order.
        /// </summary>
        public static Func<FileInfo, DateTime> OrderByDateKey;

        /// <summary>
        /// Name key for the secondary descending order.
        /// </summary>
        public static Func<FileInfo, string> ThenByNameKey;

        /// <summary>
        /// Filter for the files to consider.
        /// </summary>
        public static Func<FileInfo, bool> FilterPredicate;

        /// <summary>
        /// Shared instance.
        /// </summary>
        public static readonly SortCache Instance = new SortCache();

        public DateTime GetOrderDate(FileInfo file)
        {
            return file.LastWriteTime;
        }

        public string GetOrderName(FileInfo file)
        {
            return file.Name;
        }

        /// <summary>
        /// A pattern such as *.xls also finds *.xlsx files; only .xls files are counted.
        /// </summary>
        public bool IsIncluded(FileInfo file)
        {
            return string.Equals(file.Extension, ".xls", StringComparison.OrdinalIgnoreCase);
        }
    }
}

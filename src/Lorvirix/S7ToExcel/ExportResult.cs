/*
 * A written workbook and the file it goes to, with the flags that decide whether it may replace
 * that file; the time, sheet names and format flag the export passes are not needed to write it.
 */
using System;
using System.IO;

namespace Lorvirix.S7ToExcel
{
	internal sealed class ExportResult
	{
		private MemoryStream stream;
		private string fileName;
		private bool overwrite;
		private bool appendMode;

		public ExportResult(MemoryStream stream, string fileName, DateTime time, string sheetNames, bool overwrite, bool keepSourceFormat, bool appendMode)
		{
			this.stream = stream;
			this.fileName = fileName;
			this.overwrite = overwrite;
			this.appendMode = appendMode;
		}

		public MemoryStream GetStream()
		{
			return stream;
		}

		public string GetFileName()
		{
			return fileName;
		}

		/// <summary>
		/// An existing file is replaced only when the export allows it or appends to it.
		/// </summary>
		public bool MayWrite()
		{
			return overwrite || appendMode || !File.Exists(fileName);
		}
	}
}

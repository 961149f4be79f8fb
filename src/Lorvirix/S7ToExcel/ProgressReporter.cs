/*
 * Hands the workbooks that the export reports over to the thread that writes them, until the end
 * is reported.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Lorvirix.S7ToExcel
{
	internal sealed class ProgressReporter
	{
		private readonly BlockingCollection<ExportResult> results = new BlockingCollection<ExportResult>();

		public void Report(ExportResult result)
		{
			if (result != null)
			{
				results.Add(result);
			}
		}

		public void Report(bool finished)
		{
			if (finished)
			{
				results.CompleteAdding();
			}
		}

		public IEnumerable<ExportResult> GetResults()
		{
			return results.GetConsumingEnumerable();
		}
	}
}

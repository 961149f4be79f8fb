using System;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;

namespace Lorvirix.S7ToExcel
{
	[Serializable]
	sealed class MergedRegionHelper
	{
		/// <summary>
		/// Zellenbereich auf Excel-Arbeitsblatt
		/// </summary>
		public CellRangeAddress RegionMergedCell;

		/// <summary>
		/// Laufende Nummer der Region
		/// </summary>
		public int ID = -1;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public MergedRegionHelper(CellRangeAddress dRegion)
		{
			++lastId;
			ID = lastId;

			RegionMergedCell = dRegion;
		}

		public static int lastId = -1;
	}
}

/*
 * Polls a PLC in a loop on the calling thread, reads the values of every active subscription and
 * hands the grouped cell readings to an exporter on a separate reader thread. Run starts that
 * reader thread and the writer thread passed in, then each cycle recomputes the wait interval,
 * reads all values and waits on the caller's semaphore for whatever remains of the interval. Read
 * batches travel through a concurrent queue paired with a counting semaphore, and a default
 * ExportRequest ends the reader. Shutdown runs in a fixed order: close the connection, send the
 * end marker, join the reader, dispose, call readComplete, join the writer, call sucFailProcessed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using PlcDeviceConnection = IPS7Lnk.Advanced.PlcDeviceConnection;
using IPlcValue = IPS7Lnk.Advanced.IPlcValue;

internal sealed class PlcScanner {
	
	#region Felder
	
	/// <summary>
	/// Items read in one bulk call each cycle: the sucFail value plus the value and acknowledge
	/// flag of each non-inactive subscription.
	/// </summary>
	private List<IPlcValue> _allS7Items;

	/// <summary>
	/// Enthält <b>true</b>, wenn das Einlesen beendet
	/// werden soll.
	/// </summary>
	private volatile bool _exitReader;

	/// <summary>
	/// Enthält die LNK-Poll-Zeit in Millisekunden.
	/// </summary>
	private int _lnkPollTick;

	/// <summary>
	/// Must not be empty, because Enumerable.Min in UpdateMinItemPollTime throws on an empty
	/// sequence.
	/// </summary>
	private readonly List<PlcSubscription> _myLogitems;

	private PlcDeviceConnection _plcDeviceConnection;

	private Stopwatch _swTick;

	private CellCandidate _sucFail;

	private PlcExcelExporter _triggerMonitor;

	// Semaphore zum Signalisieren neuer Sätze im Log.
	private readonly System.Collections.Concurrent.ConcurrentQueue<ExportRequest> _logEntries = new System.Collections.Concurrent.ConcurrentQueue<ExportRequest>();
	private readonly SemaphoreSlim _logSem = new SemaphoreSlim(0);

	private readonly Thread _readerThread;

	private readonly SemaphoreSlim _sucFailSem = new SemaphoreSlim(0);

	private readonly Thread _writerThread;

	private readonly Action _readComplete;

	private readonly Action _sucFailProcessed;

	/// <summary>
	/// Set by Run so that the first cycle only does the bulk read and skips all processing.
	/// </summary>
	private bool _suspend;

	#endregion

	#region Konstruktor/Destruktor

	/// <summary>
	/// The item list is built before the connection is fetched, and the interval is seeded with
	/// Tick(0); the threads start only in Run.
	/// </summary>
	internal PlcScanner(List<PlcSubscription> myLogItems, CellCandidate sucFail, PlcExcelExporter triggerMonitor, Thread sucFailWriteThread, Action readComplete, Action sucFailProcessed) {
		_myLogitems = myLogItems;
		_sucFail = sucFail;
		_triggerMonitor = triggerMonitor;
		_sucFailProcessed = sucFailProcessed;
		_readerThread = new Thread(ReaderThreadProc) { Name = "S7ToExcel '.ctor'Reader" };
		_writerThread = sucFailWriteThread;
		_readComplete = readComplete;
		UpdateAllS7ItemsOfBestimmung();
		_plcDeviceConnection = triggerMonitor.Connection();
		_exportController = ExportController.GetInstance();
		UpdateMinItemPollTime(0);
	}

	#endregion

	#region Eigenschaften

	/// <summary>
	/// Liefert <b>true</b>, wenn das Einlesen beendet
	/// werden soll.
	/// </summary>
	public bool GetStopRequested() {
		return _exitReader;
	}

	/// <summary>
	/// Setzt auf <b>true</b>, wenn das Einlesen beendet
	/// werden soll.
	/// </summary>
	public void SetStopRequested(bool value) {
		_exitReader = value;
	}
	
	/// <summary>
	/// Liefert die LNK-Poll-Zeit in Millisekunden.
	/// </summary>
	public int GetInterval() {
		return _lnkPollTick;
	}

	/// <summary>
	/// Setzt die LNK-Poll-Zeit in Millisekunden.
	/// </summary>
	public void SetInterval(int value) {
		_lnkPollTick = value;
	}

	#endregion

	#region Methoden

	#region public-Methoden
	
	/// <summary>
	/// Blocks until a stop is requested, either through SetStopRequested or by a pending write in
	/// GetReadValuesFromPlc.
	/// </summary>
	public void Run(SemaphoreSlim semaphore) {
		_suspend = true;
		_readerThread.Start();
		_writerThread.Start();
		if (_swTick == null) {
			_swTick = new Stopwatch();
		}
		_swTick.Start();
		while (!_exitReader) {
			// The elapsed time covers the whole previous cycle (read, wait and trigger check),
			// because the stopwatch restarts right after this call.
			UpdateMinItemPollTime((int)_swTick.ElapsedMilliseconds);
			_swTick.Restart();

			GetReadValuesFromPlc();
			if (!_exitReader && _lnkPollTick != 0) {
				// With an interval of 500 ms and a read of 120 ms this waits 380 ms; a read of 600
				// ms gives 0. Releasing the semaphore cuts the wait short.
				semaphore.Wait((int)Math.Max(0, _lnkPollTick - _swTick.ElapsedMilliseconds)); // wait works with int as arg; int is even enough for our time scales; 0 = no wait
			}
			if (_triggerMonitor.IsWriteDue()) {
				_triggerMonitor.ResumeAppend();
			}
		}
		_triggerMonitor.CloseConnection();

		// Signalisieren des Endes
		_logEntries.Enqueue(default(ExportRequest));
		_logSem.Release();

		// Warten auf das Ende
		_readerThread.Join();
		// Disposed only after the reader has been joined, because the reader waits on it.
		_logSem.Dispose();
		_readComplete();
		_writerThread.Join();
		_sucFailProcessed();
	}
	
	#endregion
	
	#region private-Methoden

	private void UpdateAllS7ItemsOfBestimmung() {
		if (_allS7Items == null) {
			_allS7Items = new List<IPlcValue>();
		} else {
			_allS7Items.Clear();
		}
		if (_sucFail != null && _sucFail.GetPlcValue() != null) {
			_allS7Items.Add(_sucFail.GetPlcValue());
		}
		foreach (PlcSubscription itemObject in _myLogitems) {
			if (itemObject.GetMode() == PlcSubscription.Mode.Inactive) { continue; }
			if (itemObject.GetMode() != PlcSubscription.Mode.Inactive) {
				_allS7Items.Add(itemObject.GetValue());
				if (itemObject.HasAcknowledgeFlag() && itemObject.GetAcknowledgeFlag() != null) {
					_allS7Items.Add(itemObject.GetAcknowledgeFlag());
				}
			}
		}
	}

	/// <summary>
	/// LNK.
	/// Setzt den 'LnkPollTick' auf das Minimum der verbleibenden
	/// Intervalle aller Spalten.
	/// </summary>
	/// <param name="afterCallPeriod">Die Zeit in die Vergangenheit seit dem letzten Aufruf.</param>
	private void UpdateMinItemPollTime(int afterCallPeriod) {
		// Ticks of 200, 1000 and 50 ms give a poll time of 50 ms.
		_lnkPollTick = _myLogitems.Min(item => item.Tick(afterCallPeriod));
	}

	private void GetReadValuesFromPlc() {
		Boolean newData = false; 
		List<Tuple<SheetSync, List<Tuple<Object, String, CellCandidate>>>> c = null;
		try {
			if (_allS7Items != null) {
				if (_allS7Items.Count > 0 &&_plcDeviceConnection != null ) {
					_plcDeviceConnection.ReadValues(_allS7Items);
				}
			}
			// The first call after Run only performs the bulk read, which also fills the
			// acknowledge flag values.
			if (_suspend) {
				_suspend = false;
				return;
			}
			_myLogitems.ForEach(ic => ic.OnTick());

			// Einlesen der S7-Werte aller Spalten.
			c = new List<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>>();
			foreach (PlcSubscription item in _myLogitems) {

				// A subscription is processed if it is active, or for every subscription while the
				// monitor has a pending write.
				if (!(item.IsActive() || _triggerMonitor.HasPendingWrite())) {
					continue;
				}
				SheetSync column = item.GetTag();
				if (column.GetFilteredCells() != null && column.GetFilteredCells().Count > 0) {
					// Einlesen aller S7-Werte einer Spalte.
					_plcDeviceConnection.ReadValues(column.GetFilteredCells().Select(userDataSeriesItem => userDataSeriesItem.GetPlcValue()));

					// Daten für den Export zusammenstellen.
					var ri = new List<Tuple<object, string, CellCandidate>>();
					foreach (CellCandidate userDataSeriesItem in column.GetFilteredCells()) {
						IPlcValue value = userDataSeriesItem.GetPlcValue();
						object readValue = value.Value;
						string statusText = null;
						// Status text stays null for a good read (code 0).
						if ((value.Status.Code != 0)) {
							statusText = value.Status.Text;
						}
						ri.Add(new Tuple<object, String, CellCandidate>(readValue, statusText, userDataSeriesItem));
					}
					c.Add(new Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>(column, ri));
				}
				item.SetActive(false);
				// Set even when the column has no filtered cells, so a batch can be enqueued
				// without a section for that column.
				newData = true;
				WriteAcknowledge(item);

			}
			if (newData) {
				LogBegin("Read complete", false, true);
				if (_triggerMonitor.HasPendingWrite()) {
					// A pending write makes this batch the last one, and the Run loop then exits.
					SetStopRequested(true);
				}
				_logEntries.Enqueue(new ExportRequest(c));
				_logSem.Release();
				LogBegin("Read Complete Semaphore 'Peak' for Datawriter", false, true);
			}
		} catch (Exception ex) {
			// Errors are only logged, so the polling loop keeps running.
			LogError("Read complete SomeError : " + ex.Message);
		}
	}

	/// <summary>
	///  Hardcoded AcknowledgeModes .
	/// </summary>
	private Boolean WriteAcknowledge(PlcSubscription item) {
		// Without an acknowledge flag, nothing is written and the call counts as success.
		if (!item.HasAcknowledgeFlag()) {
			return true;
		}
		try {
			var acknowledgeMode = item.GetAcknowledgeMode();
			switch (acknowledgeMode) {
				case PlcSubscription.AcknowledgeMode.True:
					_plcDeviceConnection.WriteBoolean(item.GetAcknowledgeFlag().Type.Address, true);
					break;
				case PlcSubscription.AcknowledgeMode.False:
					_plcDeviceConnection.WriteBoolean(item.GetAcknowledgeFlag().Type.Address, false);
					break;
				case PlcSubscription.AcknowledgeMode.Toggle:
					// Toggle inverts the flag value taken in the last bulk read, because the flag
					// belongs to _allS7Items.
					_plcDeviceConnection.WriteBoolean(item.GetAcknowledgeFlag().Type.Address, !item.GetAcknowledgeFlag().Value);
					break;
			}
			// A mode not listed writes nothing and still returns true.
			return true;
		} catch (Exception ex) {
			LogError("Write Acknowledge " + ex.Message);
			return false;
		}
	}

	private void ReaderThreadProc() {
		while(true) {
			_logSem.Wait();
			ExportRequest e;

			// An empty queue here means the queue and the semaphore count have drifted apart.
			if (!(_logEntries.TryDequeue(out e))) {
				throw new InvalidOperationException();
			}
			if ((e.GetSections() != null)) {
				_triggerMonitor.ExportOnce(e);
			} else {
				// The end marker stops the loop; the monitor is then resumed one last time.
				break; // Signalisieren des Endes
			}
		}
		_triggerMonitor.ResumeAppend();
	}

	/// <summary>
	///   Daten- und Fehler-Logger. Schickt die Log-Nachrichten in die zentrale Logeinheit.
	/// </summary>
	private void LogBegin(string message, Boolean is_changed, Boolean is_datawriter_active) {
		var singleton = ExportController.GetInstance();
		string m = message;
		bool c = is_changed;
		bool h = false;
		bool a = is_datawriter_active;
		// The third flag is always false on this path.
		singleton.ShowMessage(m, c, h, a);
	}

	private void LogEnd(string message) {
		// Emits the message only when debug logging is on.
		if (ExportController.DebugLogging) {
			LogBegin(message, false, true);
		}
	}

	private void LogError(string message) {
		// Errors are reported as changed, with the data writer marked inactive.
		LogBegin(message, true, false);
	}

	#endregion

	#endregion

	private ExportController _exportController;
}

/*
 * Helpers of the tests: a template made with NPOI, a simulated PLC memory file, and the main window
 * run on its own STA thread as the program runs it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

internal static class TestSupport
{
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "s7tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Writes a template: settings cells on the first sheet and PLC value cells, each row of cells
    /// given as text; a null text leaves the cell out.
    /// </summary>
    public static string WriteTemplate(string folder, params string[][] rows)
    {
        var workbook = new HSSFWorkbook();
        ISheet sheet = workbook.CreateSheet("Data");
        for (int r = 0; r < rows.Length; r++)
        {
            IRow row = sheet.CreateRow(r);
            for (int c = 0; c < rows[r].Length; c++)
            {
                if (rows[r][c] != null)
                {
                    row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
        }
        string path = Path.Combine(folder, "template.xls");
        using (var stream = File.Create(path))
        {
            workbook.Write(stream);
        }
        return path;
    }

    /// <summary>Points the simulated PLC at a memory file with the given lines.</summary>
    public static string WriteMemory(string folder, params string[] lines)
    {
        string path = Path.Combine(folder, "plc-memory.txt");
        File.WriteAllLines(path, lines);
        Environment.SetEnvironmentVariable("S7_PLC_MEMORY_FILE", path);
        return path;
    }

    public static object Field(object target, string name)
    {
        Type type = target as Type ?? target.GetType();
        return type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target is Type ? null : target);
    }

    public static void SetField(object target, string name, object value)
    {
        Type type = target as Type ?? target.GetType();
        type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target is Type ? null : target, value);
    }

    public static object Call(object target, string name, params object[] arguments)
    {
        Type type = target as Type ?? target.GetType();
        return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target is Type ? null : target, arguments);
    }

    /// <summary>
    /// Runs the action with a new main window on an STA thread, as the program's message loop
    /// thread would; the window's handle exists, it is not shown.
    /// </summary>
    public static void WithWindow(Action<MainForm> action)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            SetField(typeof(ExportController), "jobs", null);
            var form = new MainForm();
            try
            {
                IntPtr handle = form.Handle;
                action(form);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                form.Dispose();
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
        {
            throw new Exception(error.Message, error);
        }
    }

    public static ICell Cell(string path, string sheetName, int row, int column)
    {
        using (var stream = File.OpenRead(path))
        {
            var workbook = new HSSFWorkbook(stream);
            IRow r = workbook.GetSheet(sheetName).GetRow(row);
            return r == null ? null : r.GetCell(column);
        }
    }
}

/// <summary>
/// Closes every dialog that opens over the main window while it is active, as a user clicking it
/// away, and keeps the titles and texts it closed.
/// </summary>
internal sealed class DialogCloser : IDisposable
{
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    public readonly System.Collections.Generic.List<string> Closed = new System.Collections.Generic.List<string>();

    public DialogCloser(System.Windows.Forms.Form main)
    {
        timer.Tick += (sender, e) =>
        {
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form != main && form.Visible)
                {
                    Closed.Add(form.Text);
                    form.DialogResult = System.Windows.Forms.DialogResult.No;
                    form.Close();
                    return;
                }
            }
        };
        timer.Start();
    }

    public void Dispose()
    {
        timer.Dispose();
    }
}

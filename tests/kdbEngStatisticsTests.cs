/*
 * Runs the plug-in against throwaway SQLite databases built from sample.sql and checks both the
 * window's output and the engine steps that its Load handler calls. Sample points the static
 * mm40Database.DatabaseFile at a new file, so every later query of the form or engine reads that
 * database; the tests rely on running one at a time, as xUnit does within one class. Show drives
 * the form as the host does, while Init builds the engine alone for the lower-level checks.
 */
using kdbPlg疾病管理一覧;
using mm50Plugins;
using mm50simple;
using Mono.Data.Sqlite;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class kdbEngStatisticsTests
{
    // A fresh copy of stubs/sample.sql (then the given SQL), and the host's context for one person.
    private static mmPlugin Sample(string xSoftware, string key, string sql = "")
    {
        // A new Guid-named file in the temp directory makes SQLite start from an empty database,
        // so no rows or schema changes carry over between tests.
        mm40Database.DatabaseFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        using (SqliteConnection conn = new SqliteConnection("Data Source=" + mm40Database.DatabaseFile))
        {
            conn.Open();
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.sql"));
            // The extra SQL is appended to the script and runs after the sample data, so it can
            // delete from or drop the tables that sample.sql created.
            new SqliteCommand(script + sql, conn).ExecuteNonQuery();
        }
        // The insurer number 123456 matches the kdb_123456_ prefix of the tables that the tests
        // below delete from or drop.
        return new mmPlugin
        {
            xActive団体 = new mm団体(1),
            x健診年度 = new DateTime(2023, 4, 1),
            xkdbActive保険者番号 = "123456",
            xSoftware = xSoftware,
            xSurrogateKey = key,
        };
    }

    // Opens the plug-in's window as the host does; returns its label text and grid table.
    private static Tuple<string, DataTable> Show(mmPlugin plugin)
    {
        using (frm疾病管理一覧 frm = new frm疾病管理一覧(plugin))
        {
            // Show raises Load before it returns, and Load fills the label and grid. Reading the
            // controls without it would give an empty label and a null DataSource.
            frm.Show();
            // The lookups use the Name values set in the form's constructor; renaming a control
            // there makes these indexers return null.
            return Tuple.Create(frm.Controls["lbl個人情報"].Text, (DataTable)((DataGridView)frm.Controls["dgvElapsedTbl"]).DataSource);
        }
    }

    private static kdbEngStatistics Init(mmPlugin plugin)
    {
        kdbEngStatistics eng = new kdbEngStatistics();
        eng.mmActivePlugin = plugin;
        eng.doInit();
        return eng;
    }

    [Fact]
    public void CheckupMode_ShowsPersonAndYears()
    {
        Tuple<string, DataTable> shown = Show(Sample("Multimarker", "101"));

        Assert.Equal("山田 太郎　男　62歳　1960-05-01", shown.Item1);
        DataTable dt = shown.Item2;
        Assert.Equal(new object[] { "2022", "2023" }, new object[] { dt.Rows[0]["年度"], dt.Rows[1]["年度"] });
        Assert.Equal(6.8, dt.Rows[1]["HbA1c(NGSP)"]);
        Assert.Equal("○", dt.Rows[1]["糖尿病"]);
        Assert.Equal("○", dt.Rows[1]["αGI"]);
        Assert.Equal(DBNull.Value, dt.Rows[0]["糖尿病"]);
        Assert.Equal("情報提供（薬○）", dt.Rows[0]["保健指導ﾚﾍﾞﾙ"]);
        Assert.Equal("動機付け支援", dt.Rows[1]["保健指導ﾚﾍﾞﾙ"]);
    }

    [Fact]
    public void KdbMode_ShowsPersonAndYears()
    {
        Tuple<string, DataTable> shown = Show(Sample("KDB", "K002"));

        Assert.Equal("山田 太郎　男　63歳　1960-05-01", shown.Item1);
        DataTable dt = shown.Item2;
        Assert.Equal(new object[] { "2022", "2023" }, new object[] { dt.Rows[0]["年度"], dt.Rows[1]["年度"] });
        Assert.Equal(25.1, dt.Rows[0]["BMI"]);
        Assert.Equal("○", dt.Rows[0]["高血圧症"]);

        // Receipts not yet matched to any checkup: both views are empty, and so is the table.
        shown = Show(Sample("KDB", "K002", "delete from [kdb_123456_d001_突合結果];"));
        Assert.Equal("山田 太郎　男　63歳　1960-05-01", shown.Item1);
        Assert.Equal(0, shown.Item2.Rows.Count);
    }

    [Fact]
    public void CheckupNotMatched_ShowsOnlyItsOwnYearWithoutReceipts()
    {
        // 突合結果 does not hold this checkup: the view falls back to the person's newest matched year, of which there is none.
        Tuple<string, DataTable> shown = Show(Sample("Multimarker", "103"));

        Assert.Equal("ｻﾄｳ ﾊﾅｺ　女　51歳　1970-01-01", shown.Item1);
        DataTable dt = shown.Item2;
        Assert.Equal(1, dt.Rows.Count);
        Assert.Equal("2021", dt.Rows[0]["年度"]);
        Assert.Equal(DBNull.Value, dt.Rows[0]["高血圧症"]);
    }

    [Fact]
    public void SQLObjectExist_FalseWithout突合結果()
    {
        Assert.True(Init(Sample("Multimarker", "101")).doSQLObjectExist());
        // Dropping only the 突合結果 table is enough to make the existence check false, which is the
        // case where the form shows its message and returns.
        Assert.False(Init(Sample("Multimarker", "101", "drop table [kdb_123456_d001_突合結果];")).doSQLObjectExist());
    }

    [Fact]
    public void AlterPrefixTableColumn_AddsTheNewerMedicationColumns()
    {
        kdbEngStatistics eng = Init(Sample("Multimarker", "101"));
        Assert.True(eng.CheckAlterPrefixTableColumn());
        Assert.True(eng.CheckAlterPrefixTableColumn2());

        eng.AddAlterPrefixTableColumn();
        eng.AddAlterPrefixTableColumn2();

        // Both checks are true on a fresh sample and false after the adds. The form's
        // Check-then-Add in Load therefore alters a database only on its first run.
        Assert.False(eng.CheckAlterPrefixTableColumn());
        Assert.False(eng.CheckAlterPrefixTableColumn2());
    }
}

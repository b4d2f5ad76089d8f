/*
 * Shows one person's KDB disease-management history in a window: a label with name, sex, age and
 * birth date above a read-only grid. All data loading waits for the Load event. There a
 * kdbEngStatistics engine is built from the host's plug-in context and checks that the KDB objects
 * exist. It runs each Add step only when its Check returns true, then rebuilds the view, and only
 * then fills the label and grid.
 */
using mm50Plugins;
using System;
using System.Data;
using System.Windows.Forms;

namespace kdbPlg疾病管理一覧 {
    public class frm疾病管理一覧 : Form
    {
        private mmPlugin mmActivePlugin = null;
        private Label lbl個人情報 = new Label();
        private DataGridView dgvElapsedTbl = new DataGridView();

        public frm疾病管理一覧(mmPlugin plugin)
        {
            this.mmActivePlugin = plugin;

            this.lbl個人情報.Name = "lbl個人情報";
            this.lbl個人情報.Dock = DockStyle.Top;
            this.dgvElapsedTbl.Name = "dgvElapsedTbl";
            this.dgvElapsedTbl.Dock = DockStyle.Fill;
            this.dgvElapsedTbl.ReadOnly = true;
            this.dgvElapsedTbl.AllowUserToAddRows = false;

            // The Fill grid is added before the Top label because WinForms docks controls in
            // reverse order of addition. The label takes its strip first and the grid fills what
            // remains; swapping these lines would let the grid cover the label.
            this.Controls.Add(this.dgvElapsedTbl);
            this.Controls.Add(this.lbl個人情報);
            this.Text = "ＫＤＢ疾病管理一覧";
            this.Width = 1000;
            this.Height = 400;
            this.Load += new EventHandler(this.frm疾病管理一覧_Load);
        }

        private void frm疾病管理一覧_Load(object sender, EventArgs e)
        {
            kdbEngStatistics eng = new kdbEngStatistics();
            eng.mmActivePlugin = this.mmActivePlugin;
            eng.doInit();

            if (!eng.doSQLObjectExist())
            {
                MessageBox.Show(string.Format("保険者番号 {0} のKDBテーブルがありません。", eng.kdbActive保険者番号), this.Text);
                // Returning here leaves the window open with an empty label and an unbound grid.
                return;
            }

            if (eng.CheckAlterPrefixTableColumn())
            {
                eng.AddAlterPrefixTableColumn();
            }
            if (eng.CheckAlterPrefixTableColumn2())
            {
                eng.AddAlterPrefixTableColumn2();
            }
            eng.doRebuildView_RA();

            DataRow dr = eng.doSelect_lbl個人情報().Rows[0];
            this.lbl個人情報.Text = string.Format("{0}　{1}　{2}歳　{3}", dr["氏名"], dr["性別"], dr["年齢"], dr["生年月日"]);
            this.dgvElapsedTbl.DataSource = eng.doSelect_dgvElapsedTbl_C();
        }
    }
}

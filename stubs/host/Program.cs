// Stand-in for the host program: from its arguments it builds the active 団体 and plug-in context,
// points the database stand-in at a SQLite file and runs the plug-in's window.
// host.exe DATABASE 団体番号 健診年度 保険者番号 Multimarker|KDB KEY
using kdbPlg疾病管理一覧;
using mm50Plugins;
using mm50simple;
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        mm40Database.DatabaseFile = args[0];
        mmPlugin plugin = new mmPlugin
        {
            xActive団体 = new mm団体(int.Parse(args[1])),
            x健診年度 = new DateTime(int.Parse(args[2]), 4, 1),
            xkdbActive保険者番号 = args[3],
            xSoftware = args[4],
            xSurrogateKey = args[5],
        };
        Application.Run(new frm疾病管理一覧(plugin));
    }
}

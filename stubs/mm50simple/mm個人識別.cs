// Stand-in for the host's mm50simple.mm個人識別: the 団体's personal-ID key columns, from [mm40_団体].[団体_個人識別キー].
using System.Linq;

namespace mm50simple
{
    public static class mm個人識別
    {
        public static string sql列名(mm団体 団体, string alias)
        {
            string prefix = alias == string.Empty ? string.Empty : alias + ".";
            return string.Join(", ", 列(団体).Select(s => string.Format("{0}[{1}]", prefix, s)));
        }

        public static string sqlOn個人識別キー(mm団体 団体, string left, string right)
        {
            return string.Join(" and ", 列(団体).Select(s => string.Format("{0}.[{2}] = {1}.[{2}]", left, right, s)));
        }

        private static string[] 列(mm団体 団体)
        {
            return ((string)mm40Database.doSqlQuery("select [団体_個人識別キー] from [mm40_団体] where [団体番号] = @p0", 団体.id).Rows[0][0]).Split('+');
        }
    }
}

// Stand-in for the host's mm50simple.mm団体: a 団体 by its number, with the name of its common view.
namespace mm50simple
{
    public class mm団体
    {
        public int id { get; private set; }
        public mm団体Tables Tables { get; private set; }

        public mm団体(int id)
        {
            this.id = id;
            this.Tables = new mm団体Tables { sql共通 = string.Format("mm40_{0:000}_共通_v", id) };
        }
    }

    public class mm団体Tables
    {
        public string sql共通 { get; set; }
    }
}

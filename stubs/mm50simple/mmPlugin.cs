// Stand-in for the host's mm50Plugins.mmPlugin: the active plug-in and its context, as the host hands them on.
using mm50simple;
using System;

namespace mm50Plugins
{
    public class mmPlugin
    {
        public int Status { get; set; }
        public mm団体 xActive団体 { get; set; }
        public DateTime x健診年度 { get; set; }
        public string xkdbActive保険者番号 { get; set; }
        public string xkdbActive保険者名 { get; set; }
        public string xSoftware { get; set; }
        public string xSurrogateKey { get; set; }
    }
}

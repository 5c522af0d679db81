namespace DBTypes
{
    /// <summary>
    /// One localised UI text: did is the key, and copy (from DTranslation) the text in the current
    /// language.
    /// </summary>
    public class COPY : DTranslation
    {
        public COPY() {}

        public COPY(string did, string en, string es, string zh_CN, string ja, string ko, string fr, string de, string it, string pt_PT, string ru, string zh_TW)
        {
            this.did = did;
            this.en = en;
            this.es = es;
            this.zh_CN = zh_CN;
            this.ja = ja;
            this.ko = ko;
            this.fr = fr;
            this.de = de;
            this.it = it;
            this.pt_PT = pt_PT;
            this.ru = ru;
            this.zh_TW = zh_TW;
        }
    }
}

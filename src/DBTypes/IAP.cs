namespace DBTypes
{
    /// <summary>
    /// One consumable coin pack: ID is the store's product id, googleid the Google Play SKU, copy
    /// the pack's display name, price in US dollars, reward the coins credited.
    /// </summary>
    public class IAP
    {
        public string ID;
        public string googleid;
        public string copy;
        public float price;
        public int reward;

        public IAP() {}

        public IAP(string ID, string googleid, string copy, float price, int reward)
        {
            this.ID = ID;
            this.googleid = googleid;
            this.copy = copy;
            this.price = price;
            this.reward = reward;
        }
    }

    public class SheetIAP : System.Collections.IEnumerable
    {
        /// <summary>
        /// Four packs, cheapest first; GKSIAPAndroid registers exactly rows 0 to 3 with the store.
        /// </summary>
        private IAP[] _rows = new IAP[] {
            new IAP("COINS_1", "com.fendaro.gks.coins1", "Spare Change", 0.99f, 5000),
            new IAP("COINS_2", "com.fendaro.gks.coins2", "Money Bag", 2.99f, 20000),
            new IAP("COINS_3", "com.fendaro.gks.coins3", "Looters Chest", 4.99f, 40000),
            new IAP("COINS_4", "com.fendaro.gks.coins4", "The Vault", 9.99f, 100000)
        };
        public System.Collections.IEnumerator GetEnumerator() { return _rows.GetEnumerator(); }
        public int Length { get { return _rows.Length; } }
        public IAP this[int idx] { get { return _rows[idx]; } }
        public IAP[] ToArray() { return _rows; }
    }
}

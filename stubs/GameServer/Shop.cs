// Stand-in for the game's server: the shop. Chests, goods, shop items, the free gift, month card awards and the mission
// shop are paid for and granted from the account's fields, at the prices of the tables that the client ships (copied beside
// the server: championconfig, shoprandom, gift, groupgift, shopitems, unitchest, item, recharge, missionshop, missionshopextra);
// the shop's state goes to the client in the pushes whose decoders src holds, after login and after each purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The chests in the client's order (UI_ShopNewB.chestIdOrderArr): index i prices at priceArr_ABB[i], six at i + 4.</summary>
        static readonly int[] chestOrder = { 1008, 1003, 1004, 1002 };
        /// <summary>The mission shop's first week (GameDefines.silverStartTime): week N sells missionshopextra row N.</summary>
        static readonly DateTime SilverStart = new DateTime(2018, 1, 1);
        readonly Random random = new Random();
        readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

        void ShopHandlers()
        {
            H(2133, r =>
            {
                int index = Array.IndexOf(chestOrder, r.I("id"));
                Dictionary<string, string> chest = Row("unitchest", r.S("id"));
                if (index < 0 || chest == null) throw new Refused("no chest " + r.S("id"));
                int count = r.I("counts") == 6 ? 6 : 1;
                Dictionary<string, string> grade = Grade(r.A);
                int price = ToInt(grade["priceArr_ABB"].Split(',')[index + (count == 6 ? 4 : 0) + (r.A.I("chest_vip_days") > 0 ? 8 : 0)]);
                Pay(r, r.I("id") == 1002 ? "seed" : "rmb_diamond", price, "chest_" + r.S("id"));
                // The chest's row: each of its times draws a unit (an animal or board of item.txt) of the rarity its rates give,
                // and its banana award times a multiplier of the league grade's range.
                SortedDictionary<int, int> units = new SortedDictionary<int, int>();
                for (int i = 0; i < ToInt(chest["times"]) * count; i++)
                {
                    double roll = random.NextDouble(), ssr = ToDouble(chest["SSR_Rate"]);
                    int color = roll < ssr ? 3 : roll < ssr + ToDouble(chest["SR_Rate"]) ? 2 : 1;
                    List<Dictionary<string, string>> pool = Table("item").Where(x => (x["itemtype"] == "2" || x["itemtype"] == "3") && ToInt(x["itemColor"]) == color).ToList();
                    int unit = ToInt(pool[random.Next(pool.Count)]["id"]);
                    units[unit] = (units.ContainsKey(unit) ? units[unit] : 0) + 1;
                }
                foreach (KeyValuePair<int, int> u in units) Grant(r, u.Key, u.Value);
                Grant(r, 70000, ToInt(chest["banana_base_award"]) * count * random.Next(ToInt(grade["min_banana_award_multi"]), ToInt(grade["max_banana_award_multi"]) + 1));
                return new Body();
            });
            H(2134, r =>
            {
                List<string> ids = r.A.S("shop_random_str").Split(',').ToList();
                List<string> times = r.A.S("shop_buy_times").Split(',').ToList();
                int slot = r.I("id");
                if (slot < 0 || slot >= ids.Count || times[slot] != "0") throw new Refused("goods " + slot + " not on sale");
                Dictionary<string, string> goods = Row("shoprandom", ids[slot]);
                if (goods == null) throw new Refused("no goods " + ids[slot]);
                string[] multi = { "R_award_multi", "SR_award_multi", "SSR_award_multi" };
                // As UI_ShopNewB.GetGoodsPrice shows it: the chest card's 0.8 times the multiplier, in floats, rounded up.
                float rate = (r.A.I("chest_vip_days") > 0 ? 0.8f : 1f) * ToInt(Grade(r.A)[multi[Math.Max(0, Math.Min(2, ToInt(goods["rarity"]) - 1))]]);
                int price = (int)Math.Ceiling(ToInt(goods["price"]) * rate);
                Pay(r, goods["priceType"] == "10000" ? "money" : "rmb_diamond", price, "goods_" + ids[slot]);
                times[slot] = "1";
                r.A.Set("shop_buy_times", string.Join(",", times));
                return new Body().S(r.A.S("shop_random_str")).S(r.A.S("shop_buy_times"));
            });
            H(2150, r =>
            {
                Dictionary<string, string> gift = Row("groupgift", r.S("select_id"));
                if (gift == null || r.A.I("group_gift_select") != r.I("select_id")) throw new Refused("no group gift " + r.S("select_id") + " to choose from");
                string[] award = gift["item" + (Math.Max(0, Math.Min(4, r.I("select_index"))) + 1)].Split(',');
                r.A.Set("group_gift_select", 0);
                Grant(r, ToInt(award[0]), ToInt(award[1]));
                return new Body().S(GroupGifts(r.A)).I(0);
            });
            H(2007, r =>
            {
                // A shop item (bananas for premium diamonds, units for coins) at the price the client checks, its items granted.
                Dictionary<string, string> item = Row("shopitems", r.S("id"));
                if (item == null) throw new Refused("no shop item " + r.S("id"));
                Pay(r, item["pricetype"] == "10000" ? "money" : "rmb_diamond", ToInt(item["price"]), "shop_" + r.S("id"));
                string[] ids = item["item_id"].Split(','), nums = item["number"].Split(',');
                for (int i = 0; i < ids.Length; i++) Grant(r, ToInt(ids[i]), ToInt(nums[i]));
                return new Body().I(1).I(r.I("id"));
            });
            H(2138, r =>
            {
                // A month card's daily award (its recharge row's gain, in premium diamonds), once a day while its days last.
                int type = r.I("type");
                if (type < 1 || type > 2 || MonthCardRest(r.A, type) == 0) throw new Refused("no month card award " + type);
                r.A.Set("month_card_on_" + type, DateTime.Now.ToString("yyyyMMdd"));
                Add(r.A, CardDays[type - 1], -1);
                Grant(r, 30000, ToInt(Row("recharge", type == 1 ? "20025" : "20098")["gain"]));
                r.After.Add(() => Push(r.A, 5000, MonthCards(r.A)));
                return new Body().I(MonthCardRest(r.A, 1)).I(MonthCardRest(r.A, 2));
            });
            H(2160, r =>
            {
                // Type 3 buys slot INDEX (1-5) of this week's missionshopextra row for its fee in silver; types 1 and 2 claim
                // the gifts of this week's spend (500 and 1000 silver). The reply tells the silver, the spend and the gifts claimed.
                Account a = r.A;
                string week = ((int)((DateTime.Now - SilverStart).TotalDays / 7) + 1).ToString(CultureInfo.InvariantCulture);
                List<string> got = (a.S("silver_award_" + week) == string.Empty ? "0,0,0" : a.S("silver_award_" + week)).Split(',').ToList();
                int type = r.I("type"), result = 0;
                if (type == 3)
                {
                    Dictionary<string, string> row = Row("missionshopextra", week);
                    Dictionary<string, string> goods = row == null ? null : Row("missionshop", row["item" + Math.Max(1, Math.Min(5, r.I("index")))]);
                    Dictionary<string, string> item = goods == null ? null : Table("item").FirstOrDefault(x => x["itemName_id"] == goods["item_name_id"]);
                    if (item == null || goods["buy_type"] != "1") throw new Refused("no silver goods " + r.S("index"));
                    Pay(r, "silver", ToInt(goods["fee"]), "mission_shop");
                    Add(a, "silver_use_" + week, ToInt(goods["fee"]));
                    Grant(r, ToInt(item["id"]), ToInt(goods["item_number"].TrimStart('x')));
                    result = 1;
                }
                else if ((type == 1 || type == 2) && a.I("silver_use_" + week) >= 500 * type && got[type - 1] == "0")
                {
                    got[type - 1] = "1";
                    a.Set("silver_award_" + week, string.Join(",", got));
                    result = 1;
                }
                return new Body().I(result).I(a.I("silver")).I(a.I("silver_use_" + week)).S(string.Join(",", got));
            });
            H(2100, r =>
            {
                Dictionary<string, string> gift = Row("gift", r.S("id"));
                if (r.A.I("gift_id") <= 0 || gift == null) throw new Refused("no gift to claim");
                r.A.Set("gift_id", -1);
                Add(r.A, "gift_times", 1);
                Grant(r, ToInt(gift["item_id"]), ToInt(gift["counts"]));
                return new Body().I(r.A.I("gift_id")).S(r.A.S("gift_ids")).I(r.A.I("gift_times"));
            });
        }

        /// <summary>The group gifts on sale as Action2150 reads them: id,end;... (they end when the level-pack sale does); only
        /// those of the table (an account saved with older ids has none).</summary>
        string GroupGifts(Account a)
        {
            return string.Join(";", a.S("group_gifts").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(g => Row("groupgift", g) != null).Select(g => g + "," + a.S("level_sale_end")));
        }

        /// <summary>Takes the price from the account's currency, or refuses; a currency change is pushed as the client reads it.</summary>
        void Pay(Req r, string currency, int price, string reason)
        {
            Account a = r.A;
            if (a.I(currency) < price) throw new Refused("not enough " + currency);
            Add(a, currency, -price);
            if (currency == "rmb_diamond") r.After.Add(() => Push(a, 5000, new Body().S("SyncRMBDiamond").I(a.I("rmb_diamond")).I(-price).S(reason)));
            if (currency == "money") r.After.Add(() => Push(a, 2035, new Body().I(a.I("exp")).I(a.I("money"))));
            if (currency == "seed") r.After.Add(() => Push(a, 5000, new Body().S("SyncSeed").I(a.I("seed"))));
        }

        /// <summary>An item into the account (coins and premium diamonds as their fields) and its reward push; the asking
        /// account's unless another is named.</summary>
        void Grant(Req r, int item, int num, Account to = null)
        {
            Account a = to ?? r.A;
            // An animal or board (item type 2 or 3) counts as its unit (itemId), in the field the login tells the collection of.
            Dictionary<string, string> row = Row("item", item.ToString(CultureInfo.InvariantCulture));
            string field = item == 10000 ? "money" : item == 30000 ? "rmb_diamond" : item == 70000 ? "seed"
                : row["itemtype"] == "2" ? "animal_" + row["itemId"] : row["itemtype"] == "3" ? "board_" + row["itemId"] : "item_" + item;
            Add(a, field, num);
            r.After.Add(() => Push(a, 2031, new Body().I(item).I(num)));
            if (item == 10000) r.After.Add(() => Push(a, 2035, new Body().I(a.I("exp")).I(a.I("money"))));
            if (item == 30000) r.After.Add(() => Push(a, 5000, new Body().S("SyncRMBDiamond").I(a.I("rmb_diamond")).I(num).S("gift")));
            if (item == 70000) r.After.Add(() => Push(a, 5000, new Body().S("SyncSeed").I(a.I("seed"))));
        }

        /// <summary>The shop's state after login: premium diamonds, bananas, the free gift, the goods, group gifts, month cards,
        /// purchase totals and VIP level, and the level packs (group gifts and level-pack sales end two days after the first login).</summary>
        void ShopState(Account a)
        {
            if (a.S("level_sale_end") == string.Empty) a.Set("level_sale_end", Now + TimeSpan.FromDays(2).Ticks);
            string packs = string.Join(";", a.S("level_packs").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p + "," + a.S("level_sale_end")));
            Push(a, 5000, new Body().S("SyncRMBDiamond").I(a.I("rmb_diamond")).I(a.I("rmb_diamond")).S("login"));
            Push(a, 2107, new Body().I(a.I("gift_id")).S(a.S("gift_ids")));
            Push(a, 2134, new Body().S(a.S("shop_random_str")).S(a.S("shop_buy_times")));
            Push(a, 2150, new Body().S(GroupGifts(a)).I(a.I("group_gift_select")));
            Push(a, 5000, MonthCards(a));
            Push(a, 2138, new Body().I(MonthCardRest(a, 1)).I(MonthCardRest(a, 2)));
            Push(a, 2136, new Body().I(a.I("today_purchase_RMB")).I(0).I(a.I("total_month_purchase_RMB")).I(a.I("total_purchase_RMB")).S(a.S("total_purchase_str")).L(0));
            Push(a, 2140, new Body().S(a.S("vip_award")).I(a.I("vip_level")));
            Push(a, 5000, new Body().S("SyncLevelPackage").S(packs));
            Push(a, 5000, new Body().S("SyncSeed").I(a.I("seed")));
        }

        /// <summary>The days left of the month cards (30: the chest card, 68: the battle card), as Action5000 reads them.</summary>
        static readonly string[] CardDays = { "chest_vip_days", "battle_vip_days" };

        static Body MonthCards(Account a)
        {
            return new Body().S("SyncMonthCard").I(a.I(CardDays[0])).I(a.I(CardDays[1]));
        }

        /// <summary>1 while month card 1 or 2 has days left and its award was not claimed today.</summary>
        static int MonthCardRest(Account a, int type)
        {
            return a.I(CardDays[type - 1]) > 0 && a.S("month_card_on_" + type) != DateTime.Now.ToString("yyyyMMdd") ? 1 : 0;
        }

        /// <summary>The league grade of the account's score, as the client works it out (TableChampionConfig.GetGradeByScore).</summary>
        Dictionary<string, string> Grade(Account a)
        {
            List<Dictionary<string, string>> rows = Table("championconfig").OrderBy(x => ToInt(x["need_score"])).ToList();
            return rows.LastOrDefault(x => ToInt(x["need_score"]) <= a.I("score")) ?? rows.First();
        }

        Dictionary<string, string> Row(string table, string id)
        {
            return Table(table).FirstOrDefault(x => x["id"] == id);
        }

        /// <summary>A table of the client's (tab-separated, a header line), from GAME_SERVER_TABLES or the Tables folder beside the server.</summary>
        List<Dictionary<string, string>> Table(string name)
        {
            List<Dictionary<string, string>> rows;
            if (tables.TryGetValue(name, out rows)) return rows;
            string dir = Environment.GetEnvironmentVariable("GAME_SERVER_TABLES");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "Tables");
            string[] lines = File.ReadAllLines(Path.Combine(dir, name + ".txt"));
            string[] head = lines[0].TrimEnd('\r').Split('\t');
            rows = lines.Skip(1).Where(l => l.Trim().Length > 0).Select(l => l.TrimEnd('\r').Split('\t'))
                .Select(f => Enumerable.Range(0, head.Length).ToDictionary(i => head[i], i => i < f.Length ? f[i] : string.Empty)).ToList();
            tables[name] = rows;
            return rows;
        }
    }
}

/*
 * Lists coin prices for upgrade tiers, one array per upgrade, with element i holding the price of
 * tier i. The arrays differ in length: Shield has 1 tier, SuperBombs 3, Lives 5 and the rest 10.
 * Any lookup by level must therefore stay below that array's Length.
 */
namespace Soccer.GameManagement
{
    public static class ShopPrices
    {
        public static int[] WeaponLevel = { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };
        public static int[] WeaponSpeedLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] SlowmoBarLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] SlowmoSpeedLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] MovementSpeedLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] DroprateLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] CoinMagnetLevel = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
        public static int[] Shield = { 10 };
        public static int[] Lives = { 100, 200, 300, 500, 1000 };
        public static int[] SuperBombs = { 100,500,1000 };
    }
}

/*
 * A tally of hints and coins for the reward/spend reports: the four hint kinds, the coins, and
 * everything valued in coins (coins plus each hint at its price when it was counted).
 */
public class PropData
{
    public int hint1;
    public int hint2;
    public int hint3;
    public int hint4;
    public int coin;
    public int equivalent_coin_all;
}

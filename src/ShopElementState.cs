//商店圖標狀態，Lock必須是預設值(新的圖標一開始是鎖住的)
public enum ShopElementState
{
    Lock = 0,
    /// <summary>
    /// By implicit numbering CanBuy is 1 and MoneyNotEnough 2.
    /// </summary>
    CanBuy,
    MoneyNotEnough
}

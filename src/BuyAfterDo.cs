//購買成功後要做的事
public delegate void BuyAfterDo();

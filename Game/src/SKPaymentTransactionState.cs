/// <summary>
/// Transaction states numbered from zero: purchasing, purchased, failed, restored and deferred, in
/// that order.
/// </summary>
public enum SKPaymentTransactionState
{    
    SKPaymentTransactionStatePurchasing,// 交易进行中
    SKPaymentTransactionStatePurchased,// 交易完成
    SKPaymentTransactionStateFailed,//交易失败
    SKPaymentTransactionStateRestored, //此交易之前的版本已经处理
    SKPaymentTransactionStateDeferred, //已安排的交易，进入终止状态（版本》=1.2）
};

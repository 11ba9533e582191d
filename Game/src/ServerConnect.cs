using UnityEngine;

//服务器类型
public enum ServerType
{
    LoginServer,
    GameServer,
    ActionServer,

}
//连接错误类型
public enum ServerConnectError
{
    /// <summary>
    /// SUCCESS is zero, so a default value reads as no error.
    /// </summary>
    SUCCESS,            //OK
    NO_NETWORK,         //无网络连接
    SYSTEM_EXCEPTION,   //系统异常
    TIMEOUT,            //网络超时
    NONE = SUCCESS,
    Succeed = SUCCESS,
}

/*
 * Target server argument that CommandTesting takes, numbered 0 to 2 in declaration order.
 */
namespace Dravalix.MWKShareLib
{
    public enum CommandSendTo
    {
        LoginServer,
        GameServer,
        ActionServer,
    }
}

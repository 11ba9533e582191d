/*
 * Carries the inviter's name and PID for a battle invite.
 */
using Dravalix;

public class InviteBattleMessage
{
    public string InviteName;
    public int InvitePID;
}

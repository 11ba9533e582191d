/*
 * A list row for one battle invite, showing the inviter's name with decline and accept buttons.
 * Both buttons send the answer to the server through ReplyAnswer. On any reply, the invite is
 * removed from GameData and a "Close" message goes up the hierarchy. Accepting also declines every
 * other listed invite, and declining reopens the double-play lobby.
 */
using System;
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIDoublelayBattleInviteListItem : UIListItemComponent
{
    public UILabel nameLabel;

    public UIButton cancelButton;

    public UIButton confirmButton;

    private InviteBattleMessage mInviteMessage;

    public void Awake()
    {
        UIEventListener.Get(this.cancelButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.cancelButton.gameObject).onClick, new UIEventListener.VoidDelegate(this.OnClickCancelButton));
        UIEventListener.Get(this.confirmButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.confirmButton.gameObject).onClick, new UIEventListener.VoidDelegate(this.OnClickConfirmButton));
    }

    public override void Redraw()
    {
        base.Redraw();
        this.mInviteMessage = (this.data as InviteBattleMessage);
        this.nameLabel.text = this.mInviteMessage.InviteName;
    }

    private void OnClickCancelButton(GameObject go)
    {
        this.ReplyAnswer(false);
    }

    private void OnClickConfirmButton(GameObject go)
    {
        this.ReplyAnswer(true);
    }

    private void ReplyAnswer(bool isAnswer)
    {
        // The callback never reads the result, so it runs the same steps on any reply.
        BaseServerWork<BattleServerWork>.Instance.ReplyInviteBattle(isAnswer, this.mInviteMessage.InvitePID, delegate(ServerResultData result)
        {
            if (isAnswer)
            {
                // This invite is removed before RejectOther runs, so it is not declined along with
                // the rest.
                SingletonSystem<GameData>.Instance.RemoveBattleInvite(this.mInviteMessage);
                if (isAnswer)
                {
                    this.RejectOther();
                }
                base.SendMessageUpwards("Close");
                return;
            }
            SingletonSystem<GameData>.Instance.RemoveBattleInvite(this.mInviteMessage);
            base.SendMessageUpwards("Close");
            // Only a decline returns the player to the lobby view.
            UIManage.m_UIManageInstance.m_UIDoublePlay.Open(UIDoublePlay.State.Lobby);
        });
    }

    private void RejectOther()
    {
        // Sends one decline for each invite still listed. The InviterPID in each reply chooses
        // which invite GameData removes.
        foreach (InviteBattleMessage current in SingletonSystem<GameData>.Instance.InviteBattleMessageList)
        {
            BaseServerWork<BattleServerWork>.Instance.ReplyInviteBattle(false, current.InvitePID, delegate(ServerResultData result2)
            {
                Action_ReplyInviteBattleResult action_ReplyInviteBattleResult = result2.result as Action_ReplyInviteBattleResult;
                SingletonSystem<GameData>.Instance.RemoveBattleInvite(action_ReplyInviteBattleResult.InviterPID);
            });
        }
    }
}

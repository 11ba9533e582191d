/*
 * Pairs a mail with its local state; MailStatusData keeps the style, sequence ID and read flag,
 * which starts as unread.
 */
using Dravalix.MWKShareLib;


public class MailItemData
{
	public MailStatusData status;
	public MailData mail;
  public Dravalix.MWKShareLib.InviterData inviteData;
  public OfficialNotificationData noticData;
}

public class MailStatusData
{
  public MailStyle mailStyle;
  public long SeqID = 0;
	public bool IsRead = false;
}

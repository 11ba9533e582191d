/*
 * Contract for saving and reading each actor's login time and mail status, plus the last login
 * account and password, as save/read pairs.
 */
using System;
using System.Collections.Generic;

public interface ISaveLocalDataManager
{
    void SaveLoginTime(Actor actor, DateTime dateTime);
    DateTime ReadLoginTime(Actor actor);

    void SaveMailStatus(Actor actor, Dictionary<string,MailStatusData> mailStatus);
    Dictionary<string,MailStatusData> ReadMailStatus(Actor actor);

    void SaveLoginAccount(string account);
    string ReadLoginAccount();

    void SaveLoginPassword(string password);
    string ReadLoginPassword();
}

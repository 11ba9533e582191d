/*
 * Stores per-player data in Unity PlayerPrefs through one lazily created shared instance. Login
 * time and mail status sit under keys prefixed with the actor's PID and an underscore, so each
 * player keeps separate entries, while the login account and password use fixed keys shared by
 * all. Every save calls PlayerPrefs.Save, and every read checks HasKey first and falls back to a
 * default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using UnityEngine;

public class SaveLocalDataManager : ISaveLocalDataManager
{
    private static SaveLocalDataManager _instance;

    public static string SAVE_LOGIN_TIME_KEY = "save_login_time_key";
    public static string SAVE_MAIL_STATUS_KEY = "save_mail_status_key";
    public static string SAVE_LOGIN_ACCOUNT_KEY = "account";
    public static string SAVE_LOGIN_PASSWORD_KEY = "password";


    /// <summary>
    /// The first access creates the instance and later accesses return that same one.
    /// </summary>
    public static SaveLocalDataManager Instance
    {
        get
        {
            if (_instance == null ) 
            {
                _instance = new SaveLocalDataManager();
            }

            return _instance;
        }
    }

    public void SaveLoginTime(Actor actor, DateTime dateTime )
    {
        // Written in the current culture's ToString format and read back with DateTime.Parse, so
        // the round trip relies on the same culture at both ends.
        PlayerPrefs.SetString(actor.PID+"_"+ SAVE_LOGIN_TIME_KEY, dateTime.ToString());
        PlayerPrefs.Save();
    }

    public DateTime ReadLoginTime(Actor actor)
    {
        if (PlayerPrefs.HasKey(actor.PID + "_" + SAVE_LOGIN_TIME_KEY ))
        {
            string values = PlayerPrefs.GetString(actor.PID + "_" + SAVE_LOGIN_TIME_KEY);
            DateTime dt = System.DateTime.Parse(values);
            return dt;
        }
        // MinValue marks that no login time was saved for this PID.
        return DateTime.MinValue;
    }

    public void SaveMailStatus(Actor actor, Dictionary<string, MailStatusData> mailStatus)
    {
        // Only the values are written, as a JSON array, and the dictionary keys are rebuilt on
        // read.
        string values = JsonWriter.Serialize(mailStatus.Values);
        PlayerPrefs.SetString(actor.PID + "_" + SAVE_MAIL_STATUS_KEY, values);
        PlayerPrefs.Save();
    }

    public Dictionary<string, MailStatusData> ReadMailStatus(Actor actor)
    {
        Dictionary<string, MailStatusData> mailStatus = new Dictionary<string, MailStatusData>();
        if (PlayerPrefs.HasKey(actor.PID + "_" + SAVE_MAIL_STATUS_KEY))
        {
            string values = PlayerPrefs.GetString(actor.PID + "_" + SAVE_MAIL_STATUS_KEY);
            if (string.IsNullOrEmpty(values))
            {
                return mailStatus;
            }
            MailStatusData[] data = JsonReader.Deserialize<MailStatusData[]>(values);
            foreach (MailStatusData d in data )
            {
                // The key is mailStyle's string form followed by SeqID, so two stored entries
                // sharing both make Add throw.
                string key = d.mailStyle.ToString() + d.SeqID;
                mailStatus.Add(key, d);
            }
        }
        return mailStatus;
    }

    public void SaveLoginAccount(string account)
    {
        // This key has no PID prefix, so each save replaces the account for every player.
        PlayerPrefs.SetString(SAVE_LOGIN_ACCOUNT_KEY, account);
        PlayerPrefs.Save();
    }

    public string ReadLoginAccount()
    {
        string account = string.Empty ;
        if (PlayerPrefs.HasKey(SAVE_LOGIN_ACCOUNT_KEY))
        {
            account = PlayerPrefs.GetString(SAVE_LOGIN_ACCOUNT_KEY);
        }
        return account;
    }

    public void SaveLoginPassword(string password)
    {
        PlayerPrefs.SetString(SAVE_LOGIN_PASSWORD_KEY, password);
        PlayerPrefs.Save();
    }

    public string ReadLoginPassword()
    {
        string password = string.Empty;
        if (PlayerPrefs.HasKey(SAVE_LOGIN_PASSWORD_KEY))
        {
            password = PlayerPrefs.GetString(SAVE_LOGIN_PASSWORD_KEY);
        }
        return password;
    }
}

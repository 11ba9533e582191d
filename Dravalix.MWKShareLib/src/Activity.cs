/*
 * Schedules a repeating timed event from an ActivityTimeRecord. It computes the current start and
 * end window, counts the windows opened today, and tracks which players joined and how often. The
 * constructor runs Init and then CountTime, which uses DoFirstCount when nothing has opened yet
 * and otherwise chains the next window after the cooldown. OnStart raises the count and OnEnd
 * recomputes the window, so the cooldown chain depends on that order. IsActivityOn is set only
 * from outside and drives both time getters.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UtilityLib;


namespace Dravalix.MWKShareLib
{
    //活動基本
    public class Activity
    {
        //是否正在進行?
        private bool isActivityOn = false;
        //活動類別
        private ActivityType actType = 0;
        //最大參與人數
        private int maxJoin;
        // 開始時間
        private DateTime startTime = MWKConstData.EmptyDateTime;
        // 結束時間
        private DateTime endTime = MWKConstData.EmptyDateTime;
        // 是否已經結束
        private bool forceEnd = false;
        //活動時間記錄
        private ActivityTimeRecord record = new ActivityTimeRecord();
        // 今天是否過開始時間
        private bool isPassStartTime = false;
        //使用內容
        private int contentNo;
        //今日已經開啟幾次?
        private short nowCount = 0;
        //上次檢測時間
        private short lastDay = 0;
        //參加此活動的玩家
        private List<ActivityPlayer> joinList = new List<ActivityPlayer>();

    
        //是否正在進行?
        public bool IsActivityOn
        {
            get { return this.isActivityOn; }
            set { isActivityOn = value; }
        }

        //活動類別
        public ActivityType ActType
        {
            get { return actType; }
            set { actType = value; }
        }

        //是否強制結束
        public bool ForceEnd
        {
            get { return forceEnd; }
            set { forceEnd = value; }
        }

        //時間橫條
        public ActivityTimeRecord Record
        {
            get { return record; }
            set { record = value; }
        }

        //最大參與人數
        public int MaxJoin
        {
            get { return maxJoin; }
            set { maxJoin = value; }
        }

        //開始時間
        public DateTime StartTime
        {
            get { return this.startTime; }
        }

        //結束時間
        public DateTime EndTime
        {
            get { return this.endTime; }
        }

        //內容
        public int ContentNo
        {
            get { return contentNo; }
            set { contentNo = value; }
        }


        #region 建構函式
        /// <summary>
        /// The record must be set before Init and CountTime read it, and lastDay seeds the
        /// day-change check with today's day of the month. Init is virtual, so a subclass override
        /// runs here before that subclass's own constructor body.
        /// </summary>
        public Activity(ActivityType type, ActivityTimeRecord record, bool isPassStart)
        {
            actType = type;
            lastDay = (short)DateTime.Now.Day;
            this.Record = record;
            isPassStartTime = isPassStart;

            Init();     //初始化
            CountTime();//計算時間
        } 
        #endregion

        #region 檢查與計算

        #region 取得是否過了此次活動
        //檢查並且過了此次活動
        public bool CheckActivity()
        {
            bool retBool = false;

            // The window is open only strictly between startTime and endTime. Outside it, forceEnd
            // is cleared, so a forced end lasts only for the current window.
            if (DateTime.Now > startTime && DateTime.Now < endTime)
            { retBool = true; }
            else
            { retBool = false; forceEnd = false; }

            if (forceEnd)
            { retBool = false; }

            // Also closed once today's count reaches n_OPEN_COUNT. With a count of 3 and nowCount
            // at 3, this returns false even inside the window.
            if (!(nowCount < record.n_OPEN_COUNT))
            { retBool = false; }
            
            return retBool;
        }
        #endregion

        #region 計算目前活動起始結束時間
        //計算目前活動起始結束時間
        public void CountTime()
        {
            // After a window has opened, the next one starts a cooldown after the previous end.
            // With an end of 10:30, n_COOLDOWN_MINUTE 60 and n_END_MINUTE 30, the new window runs
            // 11:30 to 12:00.
            if (nowCount > 0)
            {
                this.startTime = this.endTime.AddMinutes(record.n_COOLDOWN_MINUTE);
                this.endTime = this.startTime.AddMinutes(record.n_END_MINUTE);
            }
            else
            { DoFirstCount(); }

            OnShowNews("startTime={0}  EndTime={1}",this.startTime, this.endTime);
        } 
        #endregion
        
        #region 檢查換日
        //檢查換日
        public void CheckDayChange()
        {
            // Only the day of the month is compared, so any change in that number counts as a new
            // day. Resetting the count to 0 makes CountTime rebuild the window through
            // DoFirstCount.
            DateTime tmpTime = DateTime.Now;
            //如果此日時間與上次記錄不同
            if (!(lastDay == tmpTime.Day))
            {
                //今日開啟次數設為0
                this.nowCount = 0;
                CountTime();
            }

            lastDay = (short)tmpTime.Day;
        } 
        #endregion
        #endregion//-檢查與計算

        #region 玩家狀態
        //清除此次活動的裏面的玩家記錄
        public void ClearPlayerList()
        {
            joinList.Clear();
        }

        //此活動是否包含此玩家
        public bool Contains(string name)
        {
            // Matches on player.Name and takes the first hit; AddPlayer does not check for
            // duplicates.
            ActivityPlayer findUser = joinList.Find(user => user.player.Name == name);
            if (findUser == null) return false;
            else
                return true;
        }

        //增加確認要參與的玩家
        public void AddPlayer(Actor user)
        {
            ActivityPlayer ap = new ActivityPlayer();
            ap.player = user;
            joinList.Add(ap);
        }
        #endregion

        #region 事件相關
        public virtual void Init()
        {

        }

        //活動開始
        public virtual void OnStart()
        {
            nowCount++;
        }

        //活動更新
        public virtual void OnUpdate()
        {
        }

        //活動結束
        public virtual void OnEnd()
        {
            // Because OnStart has raised nowCount, CountTime here takes the cooldown path and
            // moves to the next window.
            this.CountTime();
        }

        //取得目前事件剩餘時間
        public TimeSpan GetRemainTime()
        {
            if (this.isActivityOn)
            {
                // Can be negative if the flag is still set after endTime has passed.
                return endTime - DateTime.Now;
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        //取得目前事件下次開始秒數
        public TimeSpan GetCoolDownTime()
        {
            if (this.isActivityOn)
            {
                return TimeSpan.Zero;
            }
            else
            {
                return startTime - DateTime.Now;
            }
        }

        //取得參加此活動的玩家
        public ActivityPlayer[] GetPlayerList()
        {
            return joinList.ToArray();
        }

        //玩家要求進入活動
        public virtual MWKResultValue OnJoinGame(Actor user)
        {
            // A player who is not in joinList is let in without being counted. For a listed player
            // with MaxJoin 2, joinTime goes from 0 to 1, then 1 to 2, and the third call returns
            // Activity_MaxJoinTime.
            ActivityPlayer ap = GetPlayer(user.Name);
            if (ap != null)
            {
                if (ap.joinTime >= MaxJoin)
                    return MWKResultValue.Activity_MaxJoinTime;
                else
                    ap.joinTime++;
            }
            return MWKResultValue.Common_Success;
        }

        /// <summary>
        /// 當玩家執行完遊戲時,需要檢查自己是否執行成功
        /// </summary>
        /// <param name="user">玩家本人</param>
        /// <param name="value">執行結果</param>
        /// <returns>false:直接送結果給玩家;true:dbgacter幫忙送結果</returns>
        public virtual bool OnPlayGame(Actor user, ActivityValue value)
        {
            return false;
        }
        

        //取得內容
        public virtual bool OnGetValue(out ActivityValue outValue)
        {
            outValue = null;
            return false;
        }

        public virtual bool OnUpdateValue(ActivityValue value)
        {
            return false;
        }

        /// <summary>
        /// 向聊天室發言
        /// </summary>
        /// <param name="format">內容</param>
        /// <param name="args">內容指定參數</param>
        public virtual void OnShowNews(string format, params object[] args)
        {

        }

        #endregion

        #region 外部調用內部
        //第一次計算記錄
        private void DoFirstCount()
        {
            DateTime tmpTime = DateTime.Now;
            int year = tmpTime.Year;
            int month = tmpTime.Month;
            int day = tmpTime.Day;
            // dayOffset shifts the start only for weekly activities. It stays 0 for monthly ones
            // and when neither is set, so the start is today.
            int dayOffset = 0;
            //判斷開放時間
            //若為每月開啟的活動
            if (record.n_OPEN_MONTH > 0)
            {
                //判斷是否有設定要每月幾號開啟
                if (record.n_OPEN_DAY > 0)
                {
                    // A monthly activity uses n_OPEN_MONTH and n_OPEN_DAY as the month and day of
                    // the current year. They must form a valid date, or the DateTime constructor
                    // below throws.
                    month = record.n_OPEN_MONTH;
                    day = record.n_OPEN_DAY;
                }
            }//若為每週開啟的活動
            else if (record.n_OPEN_WEEK > 0)
            {
                // Sunday is 0, so values 1 to 6 give that many days ahead and 7 or more leaves the
                // start today. On other days 7 lands on the coming Sunday; Tuesday gives 7-2 = 5.
                if (tmpTime.DayOfWeek == DayOfWeek.Sunday)
                {
                    if (record.n_OPEN_WEEK < 7)
                        dayOffset = record.n_OPEN_WEEK - (int)tmpTime.DayOfWeek;
                }
                else
                {
                    // A target day before today moves to next week. Example: on
                    // Wednesday (3), a value of 1 gives 1-3+7 = 5 days ahead, to Monday.
                    if (record.n_OPEN_WEEK >= (int)tmpTime.DayOfWeek)
                        dayOffset = record.n_OPEN_WEEK - (int)tmpTime.DayOfWeek;
                    else
                        dayOffset = record.n_OPEN_WEEK - (int)tmpTime.DayOfWeek + 7;

                }
            }
            //解析時間
            int setOPenHour = 0;
            int setOPenMinute = 0;
            ParseTime(record.s_OPEN_TIME, out setOPenHour, out setOPenMinute);
            //開啟
            startTime = new DateTime(year, month, day, setOPenHour, setOPenMinute, 0);
            startTime = startTime.AddDays(dayOffset);
            // Skips windows already past. Take an open time of 10:00, 30 minutes long with 60 of
            // cooldown, and now at 11:45. The 10:00 window is counted and the start moves to
            // 11:30. That window is still running, so it is kept, unless isPassStartTime is true;
            // then it is counted too and the start becomes 13:00.
            while (startTime.CompareTo(tmpTime) < 0)
            {
                DateTime tmpEndTime = startTime.AddMinutes(record.n_END_MINUTE);
                if (tmpTime < tmpEndTime && isPassStartTime == false)
                {
                    //判斷是否過了今天開啟時間但沒有到結束時間
                    break;
                }
                //累加次數
                nowCount++;
                //若已已經結束次數,結束不再開啟
                if (nowCount >= record.n_OPEN_COUNT) break;
                startTime = startTime.AddMinutes(record.n_END_MINUTE + record.n_COOLDOWN_MINUTE);
            }
            endTime = startTime.AddMinutes(record.n_END_MINUTE);
        }

        //解析時間
        private void ParseTime(string time, out int hour, out int minite)
        {
            hour = 0;
            minite = 0;
            // Reads the first four characters as HHmm, so "2130" gives 21:30. Null or shorter text
            // leaves 00:00, and non-digits make int.Parse throw.
            if (string.IsNullOrEmpty(time) || time.Length < 4) return;
            String str1 = time.Substring(0, 2);
            String str2 = time.Substring(2, 2);
            hour = int.Parse(str1);
            minite = int.Parse(str2);
        }

        //取得玩家
        private ActivityPlayer GetPlayer(string name)
        {
            ActivityPlayer findUser = joinList.Find(user => user.player.Name == name); 
            return findUser;
        }
        #endregion
    }
}

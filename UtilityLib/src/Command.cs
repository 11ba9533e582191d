/*
 * Base for serializable command objects: it derives lookup keys from the runtime type name and
 * carries the type of thread meant to handle the command, which CopyTo passes on to another
 * command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace UtilityLib
{
    /// <summary>
    /// 命令物件的基類
    /// </summary>
    [Serializable]
    public abstract class Command
    {
        private Type m_targetThread;

        public static string CommandSuffixString = "Command";

        /// <summary>
        /// 取得命令的名稱(使用Dictionary Key)
        /// </summary>
        public string CommandName { get { return this.GetType().Name; } }

        /// <summary>
        /// 取得共服務處理的名字(使用Dictionary Key)
        /// </summary>
        public string CommandServiceName
        {
            get
            {
                // The key is the runtime type name with one trailing suffix removed, e.g.
                // LoginCommand gives Login; a type named exactly Command gives an empty string,
                // and names without the suffix come back unchanged.
                string name = this.GetType().Name;
                if (name.EndsWith(CommandSuffixString))
                {
                    return name.Remove(name.Length - CommandSuffixString.Length, CommandSuffixString.Length);
                }
                return name;
            }
        }

        /// <summary>
        /// 處理該命令物件的執行緒型別
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public Type TargetThread
        {
            get { return m_targetThread; }
            set { m_targetThread = value; }
        }


        public virtual void CopyTo(Command target)
        {
            if (target != null)
            {
                target.m_targetThread = this.m_targetThread;
            }
        }
    }
}

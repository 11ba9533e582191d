/*
 * Holds one notification record as settable properties, each backed by a private field, and can
 * produce a separate instance carrying the same values.
 */
namespace Dravalix.MWKShareLib
{
    public class OfficialNotificationData
    {
        private long id;
        private NoticeShowType showType;
        private string iconName;
        private string title;
        private string text;
        private System.DateTime createTime;
        private System.DateTime validTime;
        public long ID { get => id; set => id = value; }
        public NoticeShowType ShowType { get => showType; set => showType = value; }
        public string IconName { get => iconName; set => iconName = value; }
        public string Title { get => title; set => title = value; }
        public string Text { get => text; set => text = value; }
        public System.DateTime CreateTime { get => createTime; set => createTime = value; }
        public System.DateTime ValidTime { get => validTime; set => validTime = value; }

        /// <summary>
        /// Copies all seven properties into a new instance through an object initializer; because
        /// strings are immutable and long and DateTime are value types, reassigning a property on
        /// either object later leaves the other unchanged, while ShowType is assigned as it stands.
        /// </summary>
        public OfficialNotificationData Clone()
        {
            return new OfficialNotificationData()
            {
                ID = this.ID,
                ShowType = this.ShowType,
                IconName = this.IconName,
                Title = this.Title,
                Text = this.Text,
                CreateTime = this.CreateTime,
                ValidTime = this.ValidTime
            };
        }
    }
}

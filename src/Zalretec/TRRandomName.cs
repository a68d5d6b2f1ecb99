using System;

namespace Zalretec {
    /// <summary>Nicknames for the robots: a random front part and a random back part.</summary>
    public class TRRandomName {
        static readonly string[] frontParts = { "小", "大", "老", "阿", "快乐", "幸运", "深海", "金色", "无敌", "逍遥" };
        static readonly string[] backParts = { "鱼", "龙", "虎", "鲨", "船长", "渔夫", "海豚", "水手", "浪花", "贝壳" };
        readonly Random random = new Random();

        public string GetOneName() {
            return frontParts[random.Next(frontParts.Length)] + backParts[random.Next(backParts.Length)];
        }
    }
}

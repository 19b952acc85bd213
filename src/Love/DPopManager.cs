using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Love.Pop
{
    /// <summary>
    /// One heart on the board: column X from the left, row Y from the bottom, Color 0 to colors - 1.
    /// </summary>
    public class DPopItem
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Color { get; set; }
    }

    public enum DBonusType
    {
        None,
        Diamond,
        Magic,
        Refresh,
    }

    /// <summary>
    /// A level's bonus: Qty of Type, given with a chance of Percent in 100.
    /// </summary>
    public class DBonusItem
    {
        public DBonusType Type { get; set; }
        public int Qty { get; set; }
        public int Percent { get; set; }
    }

    /// <summary>
    /// The rules of the board: taps, the skill, lipstick and kiss, the end of a level and its score.
    /// </summary>
    public class DPopManager
    {
        //每个消除的心心增加的技能进度
        private const float SPECIAL_PER_ITEM = 0.025f;
        //技能改变颜色的心心个数
        private const int SPECIAL_COUNT = 3;

        private int width;
        private int height;
        private int colors;

        public int Level { get; private set; }
        public int TargetScore { get { return GetTargetScore(Level); } }
        public int Score { get; private set; }
        public float SpecialProgress { get; private set; }

        public List<DPopItem> ItemList { get; private set; }
        public List<DPopItem> ClearedItemList { get; private set; }
        public int ClearScore { get; private set; }
        public List<DPopItem> MoveItemList { get; private set; }
        public List<DPopItem> SpecialItemList { get; private set; }
        public int Bonus { get; private set; }

        public bool IsSpecial { get { return SpecialProgress >= 1f; } }
        public bool IsEnd { get { return GetCanClear().Count == 0; } }
        public bool IsLevelUp { get { return Score > TargetScore; } }

        public DPopManager()
        {
            ItemList = new List<DPopItem>();
            ClearedItemList = new List<DPopItem>();
            MoveItemList = new List<DPopItem>();
            SpecialItemList = new List<DPopItem>();
        }

        /// <summary>
        /// A new board for the level; the score and the skill carry on.
        /// </summary>
        public void Init(int w, int h, int colors, int level, List<DPopItem> items = null)
        {
            Init(w, h, colors, level, Score, SpecialProgress, items);
        }

        /// <summary>
        /// A new board for the level with the score and skill given; without items it is random.
        /// </summary>
        public void Init(int w, int h, int colors, int level, int score, float specialProgress, List<DPopItem> items = null)
        {
            width = w;
            height = h;
            this.colors = colors;
            Level = level;
            Score = score;
            SpecialProgress = specialProgress;
            Bonus = 0;
            ClearScore = 0;
            ClearedItemList = new List<DPopItem>();
            MoveItemList = new List<DPopItem>();
            SpecialItemList = new List<DPopItem>();

            if (items == null)
            {
                items = new List<DPopItem>();
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        items.Add(new DPopItem { X = x, Y = y, Color = Random.Range(0, colors) });
                    }
                }
            }
            ItemList = new List<DPopItem>(items);
        }

        /// <summary>
        /// The tap: the heart at item's place and its same-coloured neighbours are cleared when
        /// there are two or more; the hearts above fall and empty columns close up to the left.
        /// </summary>
        public void Action(DPopItem item)
        {
            ClearedItemList = new List<DPopItem>();
            MoveItemList = new List<DPopItem>();
            ClearScore = 0;

            DPopItem target = Find(item.X, item.Y);
            if (target == null) return;

            List<DPopItem> group = GetGroup(target);
            if (group.Count < 2) return;

            ClearedItemList = group;
            foreach (var each in group)
            {
                ItemList.Remove(each);
            }

            ClearScore = 5 * group.Count * group.Count;
            Score += ClearScore;
            SpecialProgress = System.Math.Min(1f, SpecialProgress + group.Count * SPECIAL_PER_ITEM);

            int column = 0;
            for (int x = 0; x < width; x++)
            {
                List<DPopItem> columnItems = ItemList.Where((each) => each.X == x).OrderBy((each) => each.Y).ToList();
                if (columnItems.Count == 0) continue;

                for (int y = 0; y < columnItems.Count; y++)
                {
                    DPopItem each = columnItems[y];
                    if (each.X != column || each.Y != y)
                    {
                        each.X = column;
                        each.Y = y;
                        MoveItemList.Add(each);
                    }
                }
                column++;
            }
        }

        /// <summary>
        /// The skill: a few hearts take a neighbour's colour, and the skill bar starts again.
        /// </summary>
        public void Special()
        {
            SpecialItemList = new List<DPopItem>();

            foreach (var item in ItemList.OrderBy((each) => Random.Range(0f, 1f)).ToList())
            {
                if (SpecialItemList.Count == SPECIAL_COUNT) break;

                DPopItem neighbour = GetNeighbours(item).FirstOrDefault((each) => each.Color != item.Color);
                if (neighbour == null) continue;

                item.Color = neighbour.Color;
                SpecialItemList.Add(item);
            }

            SpecialProgress = 0f;
        }

        //口红
        public void RefreshEach(DPopItem item, int color)
        {
            DPopItem target = Find(item.X, item.Y);
            if (target != null) target.Color = color;
        }

        //香吻
        public void RefreshAll()
        {
            foreach (var item in ItemList)
            {
                item.Color = Random.Range(0, colors);
            }
        }

        /// <summary>
        /// The hearts of the first group that can be cleared, empty when there is none.
        /// </summary>
        public List<DPopItem> GetCanClear()
        {
            foreach (var item in ItemList)
            {
                List<DPopItem> group = GetGroup(item);
                if (group.Count >= 2) return group;
            }
            return new List<DPopItem>();
        }

        /// <summary>
        /// The end of the level: fewer than 10 hearts left earn a bonus.
        /// </summary>
        public void End()
        {
            int count = ItemList.Count;
            Bonus = count < 10 ? 2000 - 20 * count * count : 0;
            Score += Bonus;
        }

        //关卡目标分数（累计）
        public static int GetTargetScore(int level)
        {
            return 1000 + (level - 1) * 1500 + (level - 1) * (level - 2) * 10;
        }

        //关卡奖励
        public static DBonusItem GetBonusItem(int level)
        {
            if (level <= 0) return new DBonusItem { Type = DBonusType.None };

            DBonusType[] types = { DBonusType.Diamond, DBonusType.Magic, DBonusType.Refresh };
            return new DBonusItem
            {
                Type = types[(level - 1) % types.Length],
                Qty = 1 + (level - 1) / 12,
                Percent = 20 + (level - 1) % 5 * 15,
            };
        }

        private DPopItem Find(int x, int y)
        {
            return ItemList.Find((each) => each.X == x && each.Y == y);
        }

        private IEnumerable<DPopItem> GetNeighbours(DPopItem item)
        {
            return new[] { Find(item.X, item.Y + 1), Find(item.X, item.Y - 1), Find(item.X - 1, item.Y), Find(item.X + 1, item.Y) }
                .Where((each) => each != null);
        }

        private List<DPopItem> GetGroup(DPopItem start)
        {
            List<DPopItem> group = new List<DPopItem> { start };
            for (int i = 0; i < group.Count; i++)
            {
                foreach (var neighbour in GetNeighbours(group[i]))
                {
                    if (neighbour.Color == start.Color && !group.Contains(neighbour)) group.Add(neighbour);
                }
            }
            return group;
        }
    }
}

/*
 * Keeps one process-wide collector-bottle layout in static fields: bottle counts per side, bottle
 * names, per-tray bottle counts, per-tray maximum volumes and the rack size worked out from them.
 * Setting SType fixes the tray count: six for TECAN and two for any other value. That count bounds
 * the loops in the parameterless Init, SetBottleCollVol and ReSetBottleCollVol. ReSetBottleCollVol
 * reads the counts and volumes that Init and SetBottleCollVol store, so those must run first. Only
 * the parameterless Init takes the lock.
 */
using IxraLin.ComTcp;
using IxraLin.Tecan;
using IxraLin.TubeStand;
using System;
using System.Collections.Generic;

namespace IxraLin.Communication
{
    /// <summary>
    /// 收集瓶信息
    /// </summary>
    public static class EnumCollectorInfo
    {
        public static ENUMCollectorID SType
        {
            get
            {
                return s_type;
            }
            set
            {
                // Only the tray count changes here; names and counts stay as they are until Init
                // runs again.
                s_type = value;
                switch (s_type)
                {
                    // 铁晶
                    case ENUMCollectorID.TECAN:
                        // s_Tray must stay at or below 6, the length of s_ArrCount, s_ArrBottle
                        // and s_ArrBTJ, because loops index those arrays up to s_Tray.
                        s_Tray = 6;
                        break;
                    default:
                        s_Tray = 2;
                        break;
                }
            }
        }

        public static int Count { get { return s_Count; } }
        public static int RowL { get { return s_rowL; } }
        public static int ColL { get { return s_colL; } }
        public static int RowR { get { return s_rowR; } }
        public static int ColR { get { return s_colR; } }
        public static int CountL { get { return s_CountL; } }
        public static int CountR { get { return s_CountR; } }
        public static List<string> NameList { get { return s_NameList; } }

        /// <summary>
        /// The parameterless Init and SetBottleCollVol read this object's counts and MArrTrayInfo,
        /// which needs at least s_Tray entries.
        /// </summary>
        public static TecanInfo MTecanInfo { get; set; } = new TecanInfo();

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init(int countL, int countR, bool addWaste = false)
        {
            // A left count of 192 is split into two trays of 96, and countR is not used for the
            // per-tray counts, though it is still added into Count.
            switch (countL)
            {
                case 192:
                    s_ArrCount[0] = 96;
                    s_ArrCount[1] = 96;
                    break;
                default:
                    s_ArrCount[0] = countL;
                    s_ArrCount[1] = countR;
                    break;
            }

            s_CountL = countL;
            s_CountR = countR;
            s_Count = countL + countR;
            s_NameList.Clear();

            // With 192 on the left, four blocks of names, A1–A96 through D1–D96, are built
            // whatever countR is. Otherwise, countL 3 and countR 2 give L1, L2, L3, R1, R2.
            switch (countL)
            {
                case 192:
                    for (int ii = 0; ii < 96; ii++)
                    {
                        s_NameList.Add("A" + (ii + 1).ToString());
                    }
                    for (int ii = 0; ii < 96; ii++)
                    {
                        s_NameList.Add("B" + (ii + 1).ToString());
                    }
                    for (int ii = 0; ii < 96; ii++)
                    {
                        s_NameList.Add("C" + (ii + 1).ToString());
                    }
                    for (int ii = 0; ii < 96; ii++)
                    {
                        s_NameList.Add("D" + (ii + 1).ToString());
                    }
                    break;
                default:
                    for (int ii = 0; ii < countL; ii++)
                    {
                        s_NameList.Add("L" + (ii + 1).ToString());
                    }
                    for (int ii = 0; ii < countR; ii++)
                    {
                        s_NameList.Add("R" + (ii + 1).ToString());
                    }
                    break;
            }

            // The waste name comes after all bottle names and is not added into Count.
            if (addWaste)
            {
                s_NameList.Add("Out1");
            }

            // When both counts are zero and there is no waste, the layout falls back to the
            // starting state: Count 1 and a single "null" name.
            if (s_NameList.Count == 0)
            {
                s_Count = 1;
                s_NameList.Add("null");
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            lock (s_lock)
            {
                // After the side counts are set, the per-tray counts are overwritten from each
                // tray's MCount, so with TECAN all six slots come from the tray info.
                Init(MTecanInfo.MCountL, MTecanInfo.MCountR);

                for (int ii = 0; ii < s_Tray; ii++)
                {
                    s_ArrCount[ii] = MTecanInfo.MArrTrayInfo[ii].MCount;
                }
            }
        }

        /// <summary>
        /// 设置同排瓶子最大收集量
        /// </summary>
        /// <param name="volL"></param>
        /// <param name="volR"></param>
        public static void SetBottleCollVol(double volL, double volR)
        {
            // Only the first two trays are set; any further slots keep their earlier values.
            s_ArrBottle[0] = volL;
            s_ArrBottle[1] = volR;
        }

        /// <summary>
        /// 设置同排瓶子最大收集量
        /// </summary>
        public static void SetBottleCollVol()
        {
            for (int ii = 0; ii < s_Tray; ii++)
            {
                s_ArrBottle[ii] = MTecanInfo.MArrTrayInfo[ii].MVolume;
            }
        }

        /// <summary>
        /// 重算瓶子最大收集量
        /// </summary>
        public static void ReSetBottleCollVol()
        {
            // One TubeStandItem is reused, and GetItem fills it from each tray's maximum volume
            // and bottle count. Its collect volume is stored per tray, and only trays 0 and 1
            // update the left and right row and column sizes.
            TubeStandManager td = new TubeStandManager();
            TubeStandItem tsi = new TubeStandItem();
            for (int ii = 0; ii < s_Tray; ii++)
            {
                td.GetItem(s_ArrBottle[ii], s_ArrCount[ii], tsi);
                s_ArrBTJ[ii] = tsi.MCollVolume;

                switch (ii)
                {
                    case 0:
                        s_rowL = tsi.MRow;
                        s_colL = tsi.MCol;
                        break;
                    case 1:
                        s_rowR = tsi.MRow;
                        s_colR = tsi.MCol;
                        break;
                }
            }
        }

        /// <summary>
        /// 内部变量
        /// </summary>
        private static readonly object s_lock = new object();
        private static ENUMCollectorID s_type = ENUMCollectorID.QBH_DLY;
        private static int s_Count = 1;	// 个数
        private static int s_rowL = 12;	// 行
        private static int s_colL = 5;	// 列
        private static int s_rowR = 12;	// 行
        private static int s_colR = 5;	// 列   
        private static int s_CountL = 1;	// 左边个数
        private static int s_CountR = 0;	// 右边个数   
        /// <summary>
        /// Starts with one placeholder name to match the starting Count of 1.
        /// </summary>
        private static List<String> s_NameList = new List<string> { "null" };
        public static int s_Tray = 2; // 收集瓶托盘数
        public static int[] s_ArrCount = new int[6]; // 托盘拥有的收集瓶数量
        public static double[] s_ArrBottle = new double[6]; // 托盘拥有的的瓶子单瓶最大收集量
        /// <summary>
        /// Each tray starts with a very large limit until ReSetBottleCollVol replaces it.
        /// </summary>
        public static double[] s_ArrBTJ = new double[6] { 999999.99, 999999.99, 999999.99, 999999.99, 999999.99, 999999.99 }; // 托盘收集瓶子的最大尺寸量
    }
}

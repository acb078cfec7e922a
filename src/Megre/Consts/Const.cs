/*
 * Compile-time tuning numbers for the merge mode, such as the twelve board slots that Mgr and the
 * board view size their arrays by, and the profit interval.
 */
using UnityEngine;
using MegreMode.Crtlers;
using MegreMode.Models;
using CurrencyNs;
namespace MegreMode
{
    public class Const
    {
        public const int MEGRE_POS_COUNT = 12;
        public const float PROFIT_INTERVAL = 5f;//收益间隔
        public const int MIN_LV_WITH_CURR1 = 2;
        public const int COUNT_IN_LV_WITH_NFS = 3;
        public const int COUNT_IN_LV_WITH_AD = 1;
        public const int COUNT_IN_LV_WITH_CURR2 = 1;
        public const int PREFROMENCE_LV_RANGE = 6;

    }
}

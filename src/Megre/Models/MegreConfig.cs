/*
 * Per-level tuning rows for the merge mode, held as static tables indexed by level. Index 0 of
 * each table is null, so a row's index equals its level. Model takes List, sizes its level arrays
 * from its length and treats Length - 1 as the top level.
 */
using System.Collections.Generic;
using UnityEngine;
using CurrencyNs;
namespace MegreMode.Models
{

    public class Config
    {
        public Currency profit;
        public Currency unitPrice;
        public float unitPriceIncCoef;
        public Currency unitPriceLv2;

        /// <summary>
        /// Points at the 30-level table, so Model.maxLv comes out as 30; List10 is not reached
        /// through this property.
        /// </summary>
        public static Config[] List => List30;

        /// <summary>
        /// 初始化列表
        /// </summary>
        public static void InitList(int maxLv)
        {
            Config[] list = new Config[maxLv + 1];
            for (int i = 1; i < list.Length; i++)
            {
                list[i] = new Config();
            }
        }
        public Config() { }
        /// <summary>
        /// The tables pass integer and double literals straight into the Currency parameters, so
        /// Currency accepts conversion from those numbers. The argument order is unit price,
        /// coefficient, profit, second price, which differs from the field order.
        /// </summary>
        public Config(Currency unitPrice, float unitPriceIncCoef, Currency profit, Currency unitPriceLv2)
        {
            this.profit = profit;
            this.unitPrice = unitPrice;
            this.unitPriceIncCoef = unitPriceIncCoef;
            this.unitPriceLv2 = unitPriceLv2;
        }
        public static Config[] List10 = new Config[]{
            null,
            new Config(100,1.07f,904,15),
            new Config(1500,1.07f,909,18),
            new Config(4800,1.175f,9019,22),
            new Config(14800,1.175f,9040,27),
            new Config(46130,1.175f,9085,33),
            new Config(143000,1.175f,90178,40),
            new Config(443300,1.175f,90375,48),
            new Config(1374230,1.175f,90790,58),
            new Config(4260110,1.175f,901660,70),
            new Config(13206340,1.175f,903485,84)
        };
        /// <summary>
        /// From level 3 on, each unit price is three times the one before, e.g. 4800 × 3 = 14400 at
        /// level 4. Above 10^12 the prices are rounded double literals such as 1.86e+12.
        /// </summary>
        public static Config[] List30 = new Config[]{
null,
new Config(100,1.07f,20,10),
new Config(1500,1.07f,40,20),
new Config(4800,1.175f,80,40),
new Config(14400,1.175f,170,80),
new Config(43200,1.175f,360,160),
new Config(129600,1.175f,760,320),
new Config(388800,1.175f,1610,640),
new Config(1166400,1.175f,3410,1280),
new Config(3499200,1.175f,7220,1536),
new Config(10497600,1.175f,15290,1844),
new Config(31492800,1.175f,32380,2213),
new Config(94478400,1.175f,68570,2656),
new Config(283435200,1.175f,145210,3188),
new Config(850305600,1.175f,307500,3826),
new Config(2550916800,1.175f,651180,4592),
new Config(7652750400,1.175f,1378970,5511),
new Config(22958251200,1.175f,2920170,6614),
new Config(68874753600,1.175f,6183890,7937),
new Config(206624260800,1.175f,13095300,9525),
new Config(619872782400,1.175f,27731220,11430),
new Config(1.86e+12,1.175f,58724940,13716),
new Config(5.58e+12,1.175f,124358700,16460),
new Config(1.67e+13,1.175f,263347840,19752),
new Config(5.02e+13,1.175f,557677780,23703),
new Config(1.51e+14,1.175f,1180964710,28444),
new Config(4.52e+14,1.175f,2500866440,34133),
new Config(1.36e+15,1.175f,5295952460,40960),
new Config(4.07e+15,1.175f,11214958150,49152),
new Config(1.22e+16,1.175f,23749323140,58983),
new Config(3.66e+16,1.175f,50292684300,70780)
        };
    }
}

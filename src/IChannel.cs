/*
 * Integer identifiers for distribution channels, held only as public constants. The values run
 * from 1 to 11, with 9 skipped.
 */
using UnityEngine;

public class IChannel
{
		public const int CHANNEL_GENERAL = 1;
		public const int CHANNEL_ChinaMobile_MM = 2;
		public const int CHANNEL_GuXiaoHui = 3;
		public const int CHANNEL_MuAnt = 4;
		public const int CHANNEL_Apple = 5;
		public const int CHANNEL_Microsoft = 6;
		public const int CHANNEL_91 = 7;
		public const int CHANNEL_QianChi = 8;
		public const int CHANNEL_ChinaUnicom = 10;
		public const int CHANNEL_Patabom = 11;
}

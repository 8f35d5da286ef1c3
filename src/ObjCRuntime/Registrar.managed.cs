/*
 * Translates numeric ids into unmanaged function pointers, numeric ids into managed type handles
 * and back, and type handles into managed objects wrapped around existing native handles. Function
 * lookups enter through the interface method, which hands the symbol and id to a chain of static
 * switch methods. Each level of that chain picks a smaller decimal band of the id until a method
 * for a band of at most ten ids is reached. The type tables are two parallel lists, and they must
 * give the same number to each type. The class keeps no fields, so no call depends on an earlier
 * one.
 */
using System;
using AppKit;
using ControlLibrary.NSMultiSlider;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace ObjCRuntime {
	/// <summary>
	/// The attribute limits the class to macOS, so the platform analyzer flags calls from code not
	/// targeting macOS. The class is sealed and has no fields. Each result depends only on the
	/// arguments, so the interface methods can be called in any order and any number of times with
	/// the same outcome.
	/// </summary>
	[global::System.Runtime.Versioning.SupportedOSPlatformAttribute ("macos")]
	public sealed class __Registrar__ : global::ObjCRuntime.IManagedRegistrar {

/// <summary>
/// First level of the function lookup. It picks the thousand-band of the id and passes symbol and
/// id on unchanged; only id steers the route. For example, 1234 / 1000 = 1 sends it to the
/// 1000–1677 method, while 456 / 1000 = 0 sends it to the 0–999 method.
/// </summary>
static IntPtr LookupUnmanagedFunctionImpl (string symbol, int id)
{
	// C# integer division truncates toward zero. So -5 / 1000 = 0 lands on case 0, -1500 / 1000 =
	// -1 lands on default, and 2500 / 1000 = 2 also lands on default. Every id outside 0–1999
	// therefore goes down the low branch instead of failing here.
	switch (id / 1000) {
	// Sharing one body between case 0 and default means every path returns a value, so this method
	// never throws for an unexpected id. Any id that is not in the upper thousand is routed as if
	// it were in the low band.
	case 0:
	default:
		return LookupUnmanagedFunction_2_4__0_999__ (symbol, id);
	// Any id from 1000 to 1999 takes this branch, because only the quotient is tested. The upper
	// method then sorts out ids above 1677; for example, 1999 still arrives here.
	case 1:
		return LookupUnmanagedFunction_2_4__1000_1677__ (symbol, id);
	}
}

/// <summary>
/// Second level for the low band. Because the band starts at 0, the hundreds digit is id / 100 with
/// no offset. For example, 456 / 100 = 4 selects the 400–499 method, and 37 / 100 = 0 selects the
/// 0–99 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_2_4__0_999__ (string symbol, int id)
{
	// Ids from the first level's default arrive here too. For 2500, the quotient is 25, which
	// matches no case and falls to the 0–99 method. For -7, the quotient is 0, which selects the
	// same method.
	switch (id / 100) {
	case 0:
	// As at the first level, the shared default keeps every path returning, so a quotient above 9
	// or below 0 still reaches the lowest hundred instead of ending the method without a value.
	default:
		return LookupUnmanagedFunction_3_4__0_99__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_3_4__100_199__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_3_4__200_299__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_3_4__300_399__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_3_4__400_499__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_3_4__500_599__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_3_4__600_699__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_3_4__700_799__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_3_4__800_899__ (symbol, id);
	// The last case covers quotient 9, that is ids 900–999, the top of the low thousand.
	case 9:
		return LookupUnmanagedFunction_3_4__900_999__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 0–99. The tens digit is id / 10 and picks one of ten methods that each cover
/// ten ids. For example, 37 / 10 = 3 selects the 30–39 method, and 5 / 10 = 0 selects the 0–9
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__0_99__ (string symbol, int id)
{
	// No offset is needed because this band starts at 0. Ids that reached here through earlier
	// defaults give quotients outside 0–9 (for example, 2500 / 10 = 250) and fall into the default
	// case.
	switch (id / 10) {
	case 0:
	// Any id routed here from an out-of-range value ends at the 0–9 method with its original
	// number still attached, because each level forwards id without changing it.
	default:
		return LookupUnmanagedFunction_4_4__0_9__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__10_19__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__20_29__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__30_39__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__40_49__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__50_59__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__60_69__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__70_79__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__80_89__ (symbol, id);
	// Quotient 9 covers ids 90–99, the last ten of the first hundred.
	case 9:
		return LookupUnmanagedFunction_4_4__90_99__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 100–199. It subtracts the band start before dividing, so the case index is
/// the tens digit inside the band. For example, 142 - 100 = 42 and 42 / 10 = 4, which selects the
/// 140–149 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__100_199__ (string symbol, int id)
{
	// Without the subtraction, 142 / 10 would be 14. That matches no case and would fall to
	// default, sending every id in this band to 100–109. The same subtract-then-divide pattern
	// repeats in each hundred-band method below.
	switch ((id - 100) / 10) {
	case 0:
	// The default shares the first case's target. Only ids routed here by mistake can produce a
	// quotient outside 0–9, since the caller picked this method from the hundreds digit.
	default:
		return LookupUnmanagedFunction_4_4__100_109__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__110_119__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__120_129__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__130_139__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__140_149__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__150_159__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__160_169__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__170_179__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__180_189__ (symbol, id);
	case 9:
		// Quotient 9 here is ids 190–199.
		return LookupUnmanagedFunction_4_4__190_199__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 200–299. Example: 275 - 200 = 75, 75 / 10 = 7, which selects the 270–279
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__200_299__ (string symbol, int id)
{
	// The offset of 200 makes the first case the band's own first ten ids, 200–209.
	switch ((id - 200) / 10) {
	case 0:
	// A quotient outside 0–9 cannot arise from the hundred-band caller, but the default keeps the
	// method returning on every path.
	default:
		return LookupUnmanagedFunction_4_4__200_209__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__210_219__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__220_229__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__230_239__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__240_249__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__250_259__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__260_269__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__270_279__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__280_289__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__290_299__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 300–399. Example: 308 - 300 = 8, 8 / 10 = 0, which selects the 300–309
/// method. So ids ending in 00 through 09 share the first case.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__300_399__ (string symbol, int id)
{
	// Subtracting 300 first keeps the quotient in 0–9 for every id this method is chosen for.
	switch ((id - 300) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__300_309__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__310_319__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__320_329__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__330_339__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__340_349__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__350_359__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__360_369__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__370_379__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__380_389__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__390_399__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 400–499. Example: 499 - 400 = 99, 99 / 10 = 9, which selects the 490–499
/// method. The top id of the band reaches the last case, not the default.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__400_499__ (string symbol, int id)
{
	// Each case maps one tens digit to the method covering that decade of ids.
	switch ((id - 400) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__400_409__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__410_419__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__420_429__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__430_439__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__440_449__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__450_459__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__460_469__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__470_479__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__480_489__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__490_499__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 500–599. Example: 555 - 500 = 55, 55 / 10 = 5, which selects the 550–559
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__500_599__ (string symbol, int id)
{
	// The case order runs upward by decade, and each case returns directly, so no case falls
	// through to the next.
	switch ((id - 500) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__500_509__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__510_519__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__520_529__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__530_539__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__540_549__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__550_559__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__560_569__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__570_579__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__580_589__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__590_599__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 600–699. Example: 613 - 600 = 13, 13 / 10 = 1, which selects the 610–619
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__600_699__ (string symbol, int id)
{
	// The quotient is the tens digit of id within this hundred, 0 through 9.
	switch ((id - 600) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__600_609__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__610_619__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__620_629__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__630_639__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__640_649__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__650_659__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__660_669__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__670_679__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__680_689__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__690_699__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 700–799. Example: 789 - 700 = 89, 89 / 10 = 8, which selects the 780–789
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__700_799__ (string symbol, int id)
{
	// Same subtract-then-divide step as the other hundred bands, with the offset set to this
	// band's start.
	switch ((id - 700) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__700_709__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__710_719__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__720_729__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__730_739__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__740_749__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__750_759__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__760_769__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__770_779__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__780_789__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__790_799__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 800–899. Example: 801 - 800 = 1, 1 / 10 = 0, which selects the 800–809
/// method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__800_899__ (string symbol, int id)
{
	// The offset of 800 matches the hundreds digit chosen by the caller, so only quotients 0–9
	// occur in normal routing.
	switch ((id - 800) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__800_809__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__810_819__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__820_829__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__830_839__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__840_849__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__850_859__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__860_869__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__870_879__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__880_889__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__890_899__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 900–999, the last hundred of the low thousand. Example: 964 - 900 = 64, 64 /
/// 10 = 6, which selects the 960–969 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__900_999__ (string symbol, int id)
{
	// As elsewhere, the case index is the tens digit within the band.
	switch ((id - 900) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__900_909__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__910_919__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__920_929__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__930_939__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__940_949__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__950_959__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__960_969__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__970_979__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__980_989__ (symbol, id);
	case 9:
		// Quotient 9 covers ids 990–999, the highest ids reachable through the low thousand.
		return LookupUnmanagedFunction_4_4__990_999__ (symbol, id);
	}
}

/// <summary>
/// Second level for the upper band. It subtracts 1000 and divides by 100 to get the hundreds digit
/// within the band. Only cases 0–6 exist, because the band stops in the 1600s. Example: 1677 - 1000
/// = 677, 677 / 100 = 6, which selects the 1600–1677 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_2_4__1000_1677__ (string symbol, int id)
{
	// Ids from 1700 to 1999 still arrive here from the first level. For 1700, 700 / 100 = 7
	// matches no case and goes to the default.
	switch ((id - 1000) / 100) {
	case 0:
	// The default sends such ids to the 1000–1099 method. There, for example, 1999 gives 999 / 10
	// = 99, falls to that method's default, and ends at the 1000–1009 method.
	default:
		return LookupUnmanagedFunction_3_4__1000_1099__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_3_4__1100_1199__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_3_4__1200_1299__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_3_4__1300_1399__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_3_4__1400_1499__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_3_4__1500_1599__ (symbol, id);
	// Case 6 is the partial last hundred, 1600–1677.
	case 6:
		return LookupUnmanagedFunction_3_4__1600_1677__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1000–1099. Example: 1085 - 1000 = 85, 85 / 10 = 8, which selects the
/// 1080–1089 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1000_1099__ (string symbol, int id)
{
	// Ids sent here by the upper band's default give quotients of 10 or more (for example, 1700
	// gives 70) and fall to the first case.
	switch ((id - 1000) / 10) {
	case 0:
	// The shared default keeps every path returning. Any stray id ends at the 1000–1009 method.
	default:
		return LookupUnmanagedFunction_4_4__1000_1009__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1010_1019__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1020_1029__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1030_1039__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1040_1049__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1050_1059__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1060_1069__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1070_1079__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1080_1089__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1090_1099__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1100–1199. Example: 1123 - 1100 = 23, 23 / 10 = 2, which selects the
/// 1120–1129 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1100_1199__ (string symbol, int id)
{
	// The offset equals the band start, so the first case covers 1100–1109.
	switch ((id - 1100) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__1100_1109__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1110_1119__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1120_1129__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1130_1139__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1140_1149__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1150_1159__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1160_1169__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1170_1179__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1180_1189__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1190_1199__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1200–1299. Example: 1234 - 1200 = 34, 34 / 10 = 3, which selects the
/// 1230–1239 method. In full, 1234 passes through three methods that divide by 1000, 100 and 10
/// before reaching its ten-id band.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1200_1299__ (string symbol, int id)
{
	// Each case returns immediately with the chosen method's pointer, so nothing after the switch
	// runs.
	switch ((id - 1200) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__1200_1209__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1210_1219__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1220_1229__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1230_1239__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1240_1249__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1250_1259__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1260_1269__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1270_1279__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1280_1289__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1290_1299__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1300–1399. Example: 1399 - 1300 = 99, 99 / 10 = 9, which selects the
/// 1390–1399 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1300_1399__ (string symbol, int id)
{
	// Subtracting 1300 keeps the quotient in 0–9 for every id the caller routes here.
	switch ((id - 1300) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__1300_1309__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1310_1319__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1320_1329__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1330_1339__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1340_1349__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1350_1359__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1360_1369__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1370_1379__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1380_1389__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1390_1399__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1400–1499. Example: 1450 - 1400 = 50, 50 / 10 = 5, which selects the
/// 1450–1459 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1400_1499__ (string symbol, int id)
{
	// As in the other bands, the case number is the tens digit of the id inside this hundred.
	switch ((id - 1400) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__1400_1409__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1410_1419__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1420_1429__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1430_1439__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1440_1449__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1450_1459__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1460_1469__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1470_1479__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1480_1489__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1490_1499__ (symbol, id);
	}
}

/// <summary>
/// Third level for ids 1500–1599. Example: 1516 - 1500 = 16, 16 / 10 = 1, which selects the
/// 1510–1519 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1500_1599__ (string symbol, int id)
{
	// The default shares the first case, keeping the method total over all int inputs.
	switch ((id - 1500) / 10) {
	case 0:
	default:
		return LookupUnmanagedFunction_4_4__1500_1509__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1510_1519__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1520_1529__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1530_1539__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1540_1549__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1550_1559__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1560_1569__ (symbol, id);
	case 7:
		return LookupUnmanagedFunction_4_4__1570_1579__ (symbol, id);
	case 8:
		return LookupUnmanagedFunction_4_4__1580_1589__ (symbol, id);
	case 9:
		return LookupUnmanagedFunction_4_4__1590_1599__ (symbol, id);
	}
}

/// <summary>
/// Third level for the last, partial band. Only cases 0–7 exist, and the final decade stops at
/// 1677. Example: 1677 - 1600 = 77, 77 / 10 = 7, which selects the 1670–1677 method.
/// </summary>
static IntPtr LookupUnmanagedFunction_3_4__1600_1677__ (string symbol, int id)
{
	// Ids 1678 and 1679 also give quotient 7 and reach the last method. An id such as 1680 arrives
	// here from the caller and gives 8, which matches no case and goes to the default.
	switch ((id - 1600) / 10) {
	case 0:
	// That default sends 1680–1699 to the 1600–1609 method, with the original id still attached.
	default:
		return LookupUnmanagedFunction_4_4__1600_1609__ (symbol, id);
	case 1:
		return LookupUnmanagedFunction_4_4__1610_1619__ (symbol, id);
	case 2:
		return LookupUnmanagedFunction_4_4__1620_1629__ (symbol, id);
	case 3:
		return LookupUnmanagedFunction_4_4__1630_1639__ (symbol, id);
	case 4:
		return LookupUnmanagedFunction_4_4__1640_1649__ (symbol, id);
	case 5:
		return LookupUnmanagedFunction_4_4__1650_1659__ (symbol, id);
	case 6:
		return LookupUnmanagedFunction_4_4__1660_1669__ (symbol, id);
	// The last case is the only decade whose method is named for fewer than ten ids; 1670 through
	// 1677 is eight values.
	case 7:
		return LookupUnmanagedFunction_4_4__1670_1677__ (symbol, id);
	}
}
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IManagedRegistrar
		/// reference, not through the class itself. It adds nothing of its own. The result is
		/// whatever pointer the chosen ten-id method returns for this symbol and id.
		/// </summary>
		IntPtr global::ObjCRuntime.IManagedRegistrar.LookupUnmanagedFunction (string symbol, int id)
		{
			// The single entry point into the whole chain. Replacing it with a call to a lower
			// level would skip the thousand split and misroute ids of 1000 and above.
			return LookupUnmanagedFunctionImpl (symbol, id);
		}

		/// <summary>
		/// Returns the managed type handle for a numeric type id. The ids run without gaps from 0
		/// to 170, and each must match the number LookupTypeId gives the same type. Example: id 94
		/// returns the handle of TestToolMac.AppDelegate.
		/// </summary>
		global::System.RuntimeTypeHandle global::ObjCRuntime.IManagedRegistrar.LookupType (uint id)
		{
			// A switch on a uint, so negative numbers cannot arrive. Any value above 170,
			// including uint.MaxValue, reaches the default.
			switch (id) {
			// Id 0 is also the first check in LookupTypeId, so this type is the cheapest to look
			// up in reverse.
			case 0: // TestToolMac.MainWindow
				return typeof (global::TestToolMac.MainWindow).TypeHandle;
			case 1: // TestToolMac.NSLayerInfo
				return typeof (global::TestToolMac.NSLayerInfo).TypeHandle;
			case 2: // TestToolMac.NSPoint2D
				return typeof (global::TestToolMac.NSPoint2D).TypeHandle;
			case 3: // TestToolMac.NSPoint2I
				return typeof (global::TestToolMac.NSPoint2I).TypeHandle;
			case 4: // TestToolMac.TestPhotoStateView
				return typeof (global::TestToolMac.TestPhotoStateView).TypeHandle;
			case 5: // TestToolMac.Utilities.AccumulatingMessageAlert
				return typeof (global::TestToolMac.Utilities.AccumulatingMessageAlert).TypeHandle;
			case 6: // TestToolMac.UpdateDialog.UpdateDialog
				return typeof (global::TestToolMac.UpdateDialog.UpdateDialog).TypeHandle;
			case 7: // TestToolMac.TweenFramesDialog.TweenFramesDialog
				return typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialog).TypeHandle;
			case 8: // TestToolMac.SplashScreen.SplashScreen
				return typeof (global::TestToolMac.SplashScreen.SplashScreen).TypeHandle;
			case 9: // TestToolMac.SplashScreen.SplashScreenController
				return typeof (global::TestToolMac.SplashScreen.SplashScreenController).TypeHandle;
			case 10: // TestToolMac.SettingsForm.SettingsForm
				return typeof (global::TestToolMac.SettingsForm.SettingsForm).TypeHandle;
			case 11: // TestToolMac.RestoreDocuments.RestoreDocumentsWindow
				return typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindow).TypeHandle;
			case 12: // TestToolMac.ProjectEditors.EditProjectDialog
				return typeof (global::TestToolMac.ProjectEditors.EditProjectDialog).TypeHandle;
			case 13: // TestToolMac.ProjectEditors.NewProjectDialog
				return typeof (global::TestToolMac.ProjectEditors.NewProjectDialog).TypeHandle;
			case 14: // TestToolMac.ProjectEditors.ProjectTypeView
				return typeof (global::TestToolMac.ProjectEditors.ProjectTypeView).TypeHandle;
			case 15: // TestToolMac.ProjectEditors.PsdSelectionView
				return typeof (global::TestToolMac.ProjectEditors.PsdSelectionView).TypeHandle;
			case 16: // TestToolMac.ProjectEditors.PsdSelectionViewItem
				return typeof (global::TestToolMac.ProjectEditors.PsdSelectionViewItem).TypeHandle;
			case 17: // TestToolMac.ProjectEditors.SubsizesConfigureWindow
				return typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindow).TypeHandle;
			case 18: // TestToolMac.PositionEditors.StickerEditor.StickerEditorWindow
				return typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindow).TypeHandle;
			// This entry is the generic type definition with its type parameter still open. A
			// closed type built from it, with a real type argument, has a different handle and is
			// not what this id returns.
			case 19: // TestToolMac.CustomUI.ModalTypeEditor.ModalMacTypeEditor`1
				return typeof (global::TestToolMac.CustomUI.ModalTypeEditor.ModalMacTypeEditor<>).TypeHandle;
			case 20: // TestToolMac.PositionEditors.StickerEditor.StickerPositionEditor
				return typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerPositionEditor).TypeHandle;
			case 21: // TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindow
				return typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindow).TypeHandle;
			case 22: // TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindowController
				return typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindowController).TypeHandle;
			case 23: // TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindow
				return typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindow).TypeHandle;
			case 24: // TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController
				return typeof (global::TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController).TypeHandle;
			case 25: // TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindowController
				return typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindowController).TypeHandle;
			case 26: // TestToolMac.PositionEditors.Internals.FaceViewLegendItemView
				return typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemView).TypeHandle;
			case 27: // TestToolMac.PositionEditors.Internals.FaceViewLegendItemViewController
				return typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemViewController).TypeHandle;
			case 28: // TestToolMac.PositionEditors.Internals.NSFaceFeature
				return typeof (global::TestToolMac.PositionEditors.Internals.NSFaceFeature).TypeHandle;
			case 29: // TestToolMac.PositionEditors.Internals.NSMethodDisplayInfo
				return typeof (global::TestToolMac.PositionEditors.Internals.NSMethodDisplayInfo).TypeHandle;
			case 30: // TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase).TypeHandle;
			case 31: // TestToolMac.PositionEditors.Internals.SpriteAnimalFaceView
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteAnimalFaceView).TypeHandle;
			case 32: // TestToolMac.PositionEditors.Internals.SpriteFaceView
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceView).TypeHandle;
			case 33: // TestToolMac.PositionEditors.Internals.SpriteFaceViewWithoutCenters
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceViewWithoutCenters).TypeHandle;
			case 34: // TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView).TypeHandle;
			case 35: // TestToolMac.PositionEditors.Internals.SpriteSkeletonView
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonView).TypeHandle;
			case 36: // TestToolMac.PositionEditors.Internals.SpriteTattooFaceView
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteTattooFaceView).TypeHandle;
			case 37: // TestToolMac.PositionEditors.Internals.StickersGroupSidebarView
				return typeof (global::TestToolMac.PositionEditors.Internals.StickersGroupSidebarView).TypeHandle;
			case 38: // TestToolMac.PositionEditors.FaceEditor.FaceEditor
				return typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditor).TypeHandle;
			case 39: // TestToolMac.PositionEditors.FaceEditor.FaceEditorWindow
				return typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindow).TypeHandle;
			case 40: // TestToolMac.PanAndZoomImageUI.PanAndZoomImageViewWithAim
				return typeof (global::TestToolMac.PanAndZoomImageUI.PanAndZoomImageViewWithAim).TypeHandle;
			case 41: // TestToolMac.OrientationManagement.InsertOrientationWindow
				return typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindow).TypeHandle;
			case 42: // TestToolMac.OrientationManagement.JoinDocumentsWindow
				return typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindow).TypeHandle;
			case 43: // TestToolMac.OrientationManagement.SplitDocumentsWindow
				return typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindow).TypeHandle;
			case 44: // TestToolMac.NoMetaEditor.NoMetaEditor
				return typeof (global::TestToolMac.NoMetaEditor.NoMetaEditor).TypeHandle;
			case 45: // TestToolMac.NoMetaEditor.NoMetaEditorRunner
				return typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorRunner).TypeHandle;
			case 46: // TestToolMac.MultiPhotoForm.CollectionViewDoubleClickable
				return typeof (global::TestToolMac.MultiPhotoForm.CollectionViewDoubleClickable).TypeHandle;
			case 47: // TestToolMac.MultiPhotoForm.FilterOptionsView
				return typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsView).TypeHandle;
			case 48: // TestToolMac.MultiPhotoForm.MultiPhotoForm
				return typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoForm).TypeHandle;
			case 49: // TestToolMac.MethodEditor.MethodListDropdown
				return typeof (global::TestToolMac.MethodEditor.MethodListDropdown).TypeHandle;
			case 50: // TestToolMac.MethodEditor.MethodListEditor
				return typeof (global::TestToolMac.MethodEditor.MethodListEditor).TypeHandle;
			case 51: // TestToolMac.MethodEditor.MethodView
				return typeof (global::TestToolMac.MethodEditor.MethodView).TypeHandle;
			case 52: // TestToolMac.MethodEditor.NSMethodInfo
				return typeof (global::TestToolMac.MethodEditor.NSMethodInfo).TypeHandle;
			case 53: // TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindow
				return typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindow).TypeHandle;
			case 54: // TestToolMac.LightArtistEditor.LightArtistEditor
				return typeof (global::TestToolMac.LightArtistEditor.LightArtistEditor).TypeHandle;
			case 55: // TestToolMac.LightArtistEditor.LightArtistEditorRunner
				return typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorRunner).TypeHandle;
			case 56: // TestToolMac.InsertLayerWindow.InsertLayerWindow
				return typeof (global::TestToolMac.InsertLayerWindow.InsertLayerWindow).TypeHandle;
			case 57: // TestToolMac.GreetingsForm.GreetingsForm
				return typeof (global::TestToolMac.GreetingsForm.GreetingsForm).TypeHandle;
			case 58: // TestToolMac.GreetingsForm.RecentFileView
				return typeof (global::TestToolMac.GreetingsForm.RecentFileView).TypeHandle;
			case 59: // TestToolMac.GradientColorEditor.GradientColorEditor
				return typeof (global::TestToolMac.GradientColorEditor.GradientColorEditor).TypeHandle;
			case 60: // TestToolMac.GradientColorEditor.GradientColorEditorRunner
				return typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorRunner).TypeHandle;
			case 61: // TestToolMac.EmotionsEditor.EmotionsEditor
				return typeof (global::TestToolMac.EmotionsEditor.EmotionsEditor).TypeHandle;
			case 62: // TestToolMac.EmotionsEditor.EmotionsEditorRunner
				return typeof (global::TestToolMac.EmotionsEditor.EmotionsEditorRunner).TypeHandle;
			case 63: // TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditor
				return typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditor).TypeHandle;
			case 64: // TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorModel
				return typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorModel).TypeHandle;
			case 65: // TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorRunner
				return typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorRunner).TypeHandle;
			case 66: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditor
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditor).TypeHandle;
			case 67: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorRunner
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorRunner).TypeHandle;
			case 68: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopver
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopver).TypeHandle;
			case 69: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraph
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraph).TypeHandle;
			case 70: // TestToolMac.CustomUI.MacImagePicker
				return typeof (global::TestToolMac.CustomUI.MacImagePicker).TypeHandle;
			case 71: // TestToolMac.CustomUI.NSDynamicMaskKind
				return typeof (global::TestToolMac.CustomUI.NSDynamicMaskKind).TypeHandle;
			case 72: // TestToolMac.CustomUI.NSFaceSegments
				return typeof (global::TestToolMac.CustomUI.NSFaceSegments).TypeHandle;
			case 73: // TestToolMac.CustomUI.VDDropdownList
				return typeof (global::TestToolMac.CustomUI.VDDropdownList).TypeHandle;
			case 74: // TestToolMac.CustomUI.VDDropdownListController
				return typeof (global::TestToolMac.CustomUI.VDDropdownListController).TypeHandle;
			case 75: // TestToolMac.CustomUI.VDDropdownMaskList
				return typeof (global::TestToolMac.CustomUI.VDDropdownMaskList).TypeHandle;
			case 76: // TestToolMac.CustomUI.VDEdgeDetectionGpuEditor
				return typeof (global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditor).TypeHandle;
			case 77: // TestToolMac.CustomUI.VDFaceWarpEditorRunner
				return typeof (global::TestToolMac.CustomUI.VDFaceWarpEditorRunner).TypeHandle;
			case 78: // TestToolMac.CustomUI.VDMaskEditorRunner
				return typeof (global::TestToolMac.CustomUI.VDMaskEditorRunner).TypeHandle;
			case 79: // TestToolMac.CustomUI.VDMaskEditorCellView
				return typeof (global::TestToolMac.CustomUI.VDMaskEditorCellView).TypeHandle;
			case 80: // TestToolMac.CustomUI.VDNeuroFilterEditor
				return typeof (global::TestToolMac.CustomUI.VDNeuroFilterEditor).TypeHandle;
			case 81: // TestToolMac.CustomUI.VDStickerEditorRunner
				return typeof (global::TestToolMac.CustomUI.VDStickerEditorRunner).TypeHandle;
			case 82: // TestToolMac.CustomUI.VDDropdownListInternals.CollectionViewWithKeyHandling
				return typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.CollectionViewWithKeyHandling).TypeHandle;
			case 83: // TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItem
				return typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItem).TypeHandle;
			case 84: // TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemInfo
				return typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemInfo).TypeHandle;
			case 85: // TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemView
				return typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemView).TypeHandle;
			case 86: // TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListPopoverDelegate
				return typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListPopoverDelegate).TypeHandle;
			case 87: // TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacCellView
				return typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacCellView).TypeHandle;
			case 88: // TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacRunner
				return typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacRunner).TypeHandle;
			case 89: // TestToolMac.ColorsIsolationEditor.ColorsIsolationEditor
				return typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditor).TypeHandle;
			case 90: // TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorRunner
				return typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorRunner).TypeHandle;
			case 91: // TestToolMac.CocoaUtils.LayerMenuDelegate
				return typeof (global::TestToolMac.CocoaUtils.LayerMenuDelegate).TypeHandle;
			// The two ControlLibrary types sit between application types in the numbering, so the
			// ids are plain positions, not groups by namespace. Inserting a type here would shift
			// every later id, and LookupTypeId would have to be changed the same way.
			case 92: // ControlLibrary.NSMultiSlider.NSMultiSlider
				return typeof (global::ControlLibrary.NSMultiSlider.NSMultiSlider).TypeHandle;
			case 93: // ControlLibrary.NSMultiSlider.NSNubControl
				return typeof (global::ControlLibrary.NSMultiSlider.NSNubControl).TypeHandle;
			case 94: // TestToolMac.AppDelegate
				return typeof (global::TestToolMac.AppDelegate).TypeHandle;
			case 95: // TestToolMac.MainWindowController.NSLayerInfoWrapper
				return typeof (global::TestToolMac.MainWindowController.NSLayerInfoWrapper).TypeHandle;
			case 96: // TestToolMac.MainWindowController.IndexToIndexSetTransformer
				return typeof (global::TestToolMac.MainWindowController.IndexToIndexSetTransformer).TypeHandle;
			case 97: // TestToolMac.MainWindowController.ZeroBasedToOneBasedTransformer
				return typeof (global::TestToolMac.MainWindowController.ZeroBasedToOneBasedTransformer).TypeHandle;
			case 98: // TestToolMac.MainWindowController.RasterizationLayerPair
				return typeof (global::TestToolMac.MainWindowController.RasterizationLayerPair).TypeHandle;
			case 99: // TestToolMac.MainWindowController
				return typeof (global::TestToolMac.MainWindowController).TypeHandle;
			case 100: // TestToolMac.MyNSApplication
				return typeof (global::TestToolMac.MyNSApplication).TypeHandle;
			case 101: // TestToolMac.NSTestPhoto
				return typeof (global::TestToolMac.NSTestPhoto).TypeHandle;
			case 102: // TestToolMac.TestPhotoCollectionViewItem
				return typeof (global::TestToolMac.TestPhotoCollectionViewItem).TypeHandle;
			case 103: // TestToolMac.Utilities.AccumulatingMessageAlertController
				return typeof (global::TestToolMac.Utilities.AccumulatingMessageAlertController).TypeHandle;
			case 104: // TestToolMac.UpdateDialog.UpdateDialogController
				return typeof (global::TestToolMac.UpdateDialog.UpdateDialogController).TypeHandle;
			case 105: // TestToolMac.TweenFramesDialog.TweenFramesDialogController
				return typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialogController).TypeHandle;
			// A nested type gets its own id, separate from the enclosing controller's id, which is
			// 107.
			case 106: // TestToolMac.SettingsForm.SettingsFormController.MinutesSeconds
				return typeof (global::TestToolMac.SettingsForm.SettingsFormController.MinutesSeconds).TypeHandle;
			case 107: // TestToolMac.SettingsForm.SettingsFormController
				return typeof (global::TestToolMac.SettingsForm.SettingsFormController).TypeHandle;
			case 108: // TestToolMac.RestoreDocuments.RestoreDocumentsWindowController
				return typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindowController).TypeHandle;
			case 109: // TestToolMac.ProjectEditors.EditProjectDialogController
				return typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController).TypeHandle;
			case 110: // TestToolMac.ProjectEditors.NewProjectDialogController
				return typeof (global::TestToolMac.ProjectEditors.NewProjectDialogController).TypeHandle;
			case 111: // TestToolMac.MultiPhotoForm.FilterOptionsViewController.NSSubsizeInfo
				return typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsViewController.NSSubsizeInfo).TypeHandle;
			case 112: // TestToolMac.ProjectEditors.SubsizesConfigureWindowController.NSSubsizeInfoEditable
				return typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController.NSSubsizeInfoEditable).TypeHandle;
			case 113: // TestToolMac.ProjectEditors.SubsizesConfigureWindowController
				return typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController).TypeHandle;
			case 114: // TestToolMac.PositionEditors.StickerEditor.StickerEditorWindowController
				return typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindowController).TypeHandle;
			case 115: // TestToolMac.PositionEditors.Internals.FacePointsView
				return typeof (global::TestToolMac.PositionEditors.Internals.FacePointsView).TypeHandle;
			case 116: // TestToolMac.PositionEditors.Internals.FacePointsOrderedView
				return typeof (global::TestToolMac.PositionEditors.Internals.FacePointsOrderedView).TypeHandle;
			case 117: // TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendcollectionViewDelegate
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendcollectionViewDelegate).TypeHandle;
			case 118: // TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendItem
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendItem).TypeHandle;
			case 119: // TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.NSPredefinedPositionItem
				return typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.NSPredefinedPositionItem).TypeHandle;
			case 120: // TestToolMac.PositionEditors.FaceEditor.FaceEditorWindowController
				return typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindowController).TypeHandle;
			case 121: // TestToolMac.OrientationManagement.InsertOrientationWindowController.NSComboItem
				return typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindowController.NSComboItem).TypeHandle;
			case 122: // TestToolMac.OrientationManagement.InsertOrientationWindowController
				return typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindowController).TypeHandle;
			case 123: // TestToolMac.OrientationManagement.JoinDocumentsWindowController
				return typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindowController).TypeHandle;
			case 124: // TestToolMac.OrientationManagement.SplitDocumentsWindowController
				return typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindowController).TypeHandle;
			case 125: // TestToolMac.NoMetaEditor.NoMetaEditorController.NSDetectorDisplayInfo
				return typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorController.NSDetectorDisplayInfo).TypeHandle;
			case 126: // TestToolMac.NoMetaEditor.NoMetaEditorController
				return typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorController).TypeHandle;
			case 127: // TestToolMac.MultiPhotoForm.FilterOptionsViewController
				return typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsViewController).TypeHandle;
			case 128: // TestToolMac.MultiPhotoForm.MultiPhotoFormController
				return typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoFormController).TypeHandle;
			case 129: // TestToolMac.MethodEditor.MethodEditor
				return typeof (global::TestToolMac.MethodEditor.MethodEditor).TypeHandle;
			case 130: // TestToolMac.MethodEditor.MethodListDropdownController.Method
				return typeof (global::TestToolMac.MethodEditor.MethodListDropdownController.Method).TypeHandle;
			case 131: // TestToolMac.MethodEditor.MethodListDropdownController
				return typeof (global::TestToolMac.MethodEditor.MethodListDropdownController).TypeHandle;
			case 132: // TestToolMac.MethodEditor.MethodListEditorController
				return typeof (global::TestToolMac.MethodEditor.MethodListEditorController).TypeHandle;
			case 133: // TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.WkWebViewNonEditableProxy
				return typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.WkWebViewNonEditableProxy).TypeHandle;
			case 134: // TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController
				return typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController).TypeHandle;
			case 135: // TestToolMac.LightArtistEditor.LightArtistEditorController.NSLightSource
				return typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorController.NSLightSource).TypeHandle;
			case 136: // TestToolMac.LightArtistEditor.LightArtistEditorController
				return typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorController).TypeHandle;
			case 137: // TestToolMac.InsertLayerWindow.InsertLayerWindowController
				return typeof (global::TestToolMac.InsertLayerWindow.InsertLayerWindowController).TypeHandle;
			case 138: // TestToolMac.GreetingsForm.GreetingsFormController.NSRecentFile
				return typeof (global::TestToolMac.GreetingsForm.GreetingsFormController.NSRecentFile).TypeHandle;
			case 139: // TestToolMac.GreetingsForm.GreetingsFormController
				return typeof (global::TestToolMac.GreetingsForm.GreetingsFormController).TypeHandle;
			case 140: // TestToolMac.GradientColorEditor.GradientColorEditorController.PopupMenuDelegate
				return typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController.PopupMenuDelegate).TypeHandle;
			case 141: // TestToolMac.GradientColorEditor.GradientColorEditorController.NSGradientMapComboboxItem
				return typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController.NSGradientMapComboboxItem).TypeHandle;
			case 142: // TestToolMac.GradientColorEditor.GradientColorEditorController
				return typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController).TypeHandle;
			case 143: // TestToolMac.EmotionsEditor.EmotionsEditorController
				return typeof (global::TestToolMac.EmotionsEditor.EmotionsEditorController).TypeHandle;
			case 144: // TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorController
				return typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorController).TypeHandle;
			case 145: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorController
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorController).TypeHandle;
			case 146: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopverController
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopverController).TypeHandle;
			case 147: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.NSApplyMaskEditorItem
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.NSApplyMaskEditorItem).TypeHandle;
			case 148: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ValidationActionsMacImpl
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ValidationActionsMacImpl).TypeHandle;
			case 149: // TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraphController
				return typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraphController).TypeHandle;
			case 150: // TestToolMac.CustomUI.DropDownEditorCellViewBase
				return typeof (global::TestToolMac.CustomUI.DropDownEditorCellViewBase).TypeHandle;
			case 151: // TestToolMac.CustomUI.DropDownImageEditorCellContent
				return typeof (global::TestToolMac.CustomUI.DropDownImageEditorCellContent).TypeHandle;
			case 152: // TestToolMac.CustomUI.MacImagePickerCellView
				return typeof (global::TestToolMac.CustomUI.MacImagePickerCellView).TypeHandle;
			case 153: // TestToolMac.CustomUI.NSHueColorSlider
				return typeof (global::TestToolMac.CustomUI.NSHueColorSlider).TypeHandle;
			case 154: // TestToolMac.CustomUI.TagCellLayout
				return typeof (global::TestToolMac.CustomUI.TagCellLayout).TypeHandle;
			case 155: // TestToolMac.CustomUI.VDDropdownMaskListController.FacePartInfo
				return typeof (global::TestToolMac.CustomUI.VDDropdownMaskListController.FacePartInfo).TypeHandle;
			case 156: // TestToolMac.CustomUI.VDDropdownMaskListController
				return typeof (global::TestToolMac.CustomUI.VDDropdownMaskListController).TypeHandle;
			case 157: // TestToolMac.CustomUI.VDEdgeDetectionGpuEditorCellView
				return typeof (global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditorCellView).TypeHandle;
			case 158: // TestToolMac.CustomUI.VDFaceWarpEditorCellView
				return typeof (global::TestToolMac.CustomUI.VDFaceWarpEditorCellView).TypeHandle;
			case 159: // TestToolMac.CustomUI.VDNeuroFilterEditorCellView
				return typeof (global::TestToolMac.CustomUI.VDNeuroFilterEditorCellView).TypeHandle;
			case 160: // TestToolMac.CustomUI.VDStickerEditorCellView
				return typeof (global::TestToolMac.CustomUI.VDStickerEditorCellView).TypeHandle;
			case 161: // TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController.ListItem
				return typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController.ListItem).TypeHandle;
			case 162: // TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController
				return typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController).TypeHandle;
			case 163: // TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.RangeListItem
				return typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.RangeListItem).TypeHandle;
			case 164: // TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController
				return typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController).TypeHandle;
			case 165: // TestToolMac.MainWindowController.NSTemplateOrientationInfo
				return typeof (global::TestToolMac.MainWindowController.NSTemplateOrientationInfo).TypeHandle;
			case 166: // TestToolMac.MainWindowController.NSTemplateFrameInfo
				return typeof (global::TestToolMac.MainWindowController.NSTemplateFrameInfo).TypeHandle;
			case 167: // TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo.NSVersionInfo
				return typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo.NSVersionInfo).TypeHandle;
			case 168: // TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo
				return typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo).TypeHandle;
			case 169: // TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.NavigationDelegate
				return typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.NavigationDelegate).TypeHandle;
			case 170: // TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.NSColorRangeSlider
				return typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.NSColorRangeSlider).TypeHandle;
			// An unknown id yields the default, empty handle. It compares equal to no typeof
			// handle in this class, so a caller can tell it apart from every real entry.
			default:
				return default (global::System.RuntimeTypeHandle);
			}
		}
		/// <summary>
		/// The reverse of LookupType. It tests the handle against each known type in id order and
		/// returns the first match's number. The cost grows with the id: a handle for id 170 needs
		/// 171 comparisons, while id 0 needs one. For ids 0–170, LookupType(LookupTypeId(h)) gives
		/// back h, as long as both tables keep the same numbering.
		/// </summary>
		uint global::ObjCRuntime.IManagedRegistrar.LookupTypeId (global::System.RuntimeTypeHandle handle)
		{
			// RuntimeTypeHandle.Equals is an exact identity test, so a subclass's handle never
			// matches its base type's entry. Each derived type needs its own line.
			if (handle.Equals (typeof (global::TestToolMac.MainWindow).TypeHandle)) return 0;
			if (handle.Equals (typeof (global::TestToolMac.NSLayerInfo).TypeHandle)) return 1;
			if (handle.Equals (typeof (global::TestToolMac.NSPoint2D).TypeHandle)) return 2;
			if (handle.Equals (typeof (global::TestToolMac.NSPoint2I).TypeHandle)) return 3;
			if (handle.Equals (typeof (global::TestToolMac.TestPhotoStateView).TypeHandle)) return 4;
			if (handle.Equals (typeof (global::TestToolMac.Utilities.AccumulatingMessageAlert).TypeHandle)) return 5;
			if (handle.Equals (typeof (global::TestToolMac.UpdateDialog.UpdateDialog).TypeHandle)) return 6;
			if (handle.Equals (typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialog).TypeHandle)) return 7;
			if (handle.Equals (typeof (global::TestToolMac.SplashScreen.SplashScreen).TypeHandle)) return 8;
			if (handle.Equals (typeof (global::TestToolMac.SplashScreen.SplashScreenController).TypeHandle)) return 9;
			if (handle.Equals (typeof (global::TestToolMac.SettingsForm.SettingsForm).TypeHandle)) return 10;
			if (handle.Equals (typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindow).TypeHandle)) return 11;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialog).TypeHandle)) return 12;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.NewProjectDialog).TypeHandle)) return 13;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.ProjectTypeView).TypeHandle)) return 14;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.PsdSelectionView).TypeHandle)) return 15;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.PsdSelectionViewItem).TypeHandle)) return 16;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindow).TypeHandle)) return 17;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindow).TypeHandle)) return 18;
			// Only the open generic definition matches here. A handle for a closed constructed
			// type from the same generic falls through every check and gets uint.MaxValue.
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.ModalTypeEditor.ModalMacTypeEditor<>).TypeHandle)) return 19;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerPositionEditor).TypeHandle)) return 20;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindow).TypeHandle)) return 21;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindowController).TypeHandle)) return 22;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindow).TypeHandle)) return 23;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController).TypeHandle)) return 24;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindowController).TypeHandle)) return 25;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemView).TypeHandle)) return 26;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemViewController).TypeHandle)) return 27;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.NSFaceFeature).TypeHandle)) return 28;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.NSMethodDisplayInfo).TypeHandle)) return 29;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase).TypeHandle)) return 30;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteAnimalFaceView).TypeHandle)) return 31;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceView).TypeHandle)) return 32;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceViewWithoutCenters).TypeHandle)) return 33;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView).TypeHandle)) return 34;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonView).TypeHandle)) return 35;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteTattooFaceView).TypeHandle)) return 36;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.StickersGroupSidebarView).TypeHandle)) return 37;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditor).TypeHandle)) return 38;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindow).TypeHandle)) return 39;
			if (handle.Equals (typeof (global::TestToolMac.PanAndZoomImageUI.PanAndZoomImageViewWithAim).TypeHandle)) return 40;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindow).TypeHandle)) return 41;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindow).TypeHandle)) return 42;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindow).TypeHandle)) return 43;
			if (handle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditor).TypeHandle)) return 44;
			if (handle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorRunner).TypeHandle)) return 45;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.CollectionViewDoubleClickable).TypeHandle)) return 46;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsView).TypeHandle)) return 47;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoForm).TypeHandle)) return 48;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListDropdown).TypeHandle)) return 49;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListEditor).TypeHandle)) return 50;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodView).TypeHandle)) return 51;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.NSMethodInfo).TypeHandle)) return 52;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindow).TypeHandle)) return 53;
			if (handle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditor).TypeHandle)) return 54;
			if (handle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorRunner).TypeHandle)) return 55;
			if (handle.Equals (typeof (global::TestToolMac.InsertLayerWindow.InsertLayerWindow).TypeHandle)) return 56;
			if (handle.Equals (typeof (global::TestToolMac.GreetingsForm.GreetingsForm).TypeHandle)) return 57;
			if (handle.Equals (typeof (global::TestToolMac.GreetingsForm.RecentFileView).TypeHandle)) return 58;
			if (handle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditor).TypeHandle)) return 59;
			if (handle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorRunner).TypeHandle)) return 60;
			if (handle.Equals (typeof (global::TestToolMac.EmotionsEditor.EmotionsEditor).TypeHandle)) return 61;
			if (handle.Equals (typeof (global::TestToolMac.EmotionsEditor.EmotionsEditorRunner).TypeHandle)) return 62;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditor).TypeHandle)) return 63;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorModel).TypeHandle)) return 64;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorRunner).TypeHandle)) return 65;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditor).TypeHandle)) return 66;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorRunner).TypeHandle)) return 67;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopver).TypeHandle)) return 68;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraph).TypeHandle)) return 69;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.MacImagePicker).TypeHandle)) return 70;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.NSDynamicMaskKind).TypeHandle)) return 71;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.NSFaceSegments).TypeHandle)) return 72;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownList).TypeHandle)) return 73;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListController).TypeHandle)) return 74;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownMaskList).TypeHandle)) return 75;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditor).TypeHandle)) return 76;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDFaceWarpEditorRunner).TypeHandle)) return 77;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDMaskEditorRunner).TypeHandle)) return 78;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDMaskEditorCellView).TypeHandle)) return 79;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDNeuroFilterEditor).TypeHandle)) return 80;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDStickerEditorRunner).TypeHandle)) return 81;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.CollectionViewWithKeyHandling).TypeHandle)) return 82;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItem).TypeHandle)) return 83;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemInfo).TypeHandle)) return 84;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemView).TypeHandle)) return 85;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListPopoverDelegate).TypeHandle)) return 86;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacCellView).TypeHandle)) return 87;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacRunner).TypeHandle)) return 88;
			if (handle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditor).TypeHandle)) return 89;
			if (handle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorRunner).TypeHandle)) return 90;
			if (handle.Equals (typeof (global::TestToolMac.CocoaUtils.LayerMenuDelegate).TypeHandle)) return 91;
			// The numbers here must stay the same as the case labels in LookupType; 92 and 93
			// match the ControlLibrary cases there.
			if (handle.Equals (typeof (global::ControlLibrary.NSMultiSlider.NSMultiSlider).TypeHandle)) return 92;
			if (handle.Equals (typeof (global::ControlLibrary.NSMultiSlider.NSNubControl).TypeHandle)) return 93;
			if (handle.Equals (typeof (global::TestToolMac.AppDelegate).TypeHandle)) return 94;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.NSLayerInfoWrapper).TypeHandle)) return 95;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.IndexToIndexSetTransformer).TypeHandle)) return 96;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.ZeroBasedToOneBasedTransformer).TypeHandle)) return 97;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.RasterizationLayerPair).TypeHandle)) return 98;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController).TypeHandle)) return 99;
			if (handle.Equals (typeof (global::TestToolMac.MyNSApplication).TypeHandle)) return 100;
			if (handle.Equals (typeof (global::TestToolMac.NSTestPhoto).TypeHandle)) return 101;
			if (handle.Equals (typeof (global::TestToolMac.TestPhotoCollectionViewItem).TypeHandle)) return 102;
			if (handle.Equals (typeof (global::TestToolMac.Utilities.AccumulatingMessageAlertController).TypeHandle)) return 103;
			if (handle.Equals (typeof (global::TestToolMac.UpdateDialog.UpdateDialogController).TypeHandle)) return 104;
			if (handle.Equals (typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialogController).TypeHandle)) return 105;
			if (handle.Equals (typeof (global::TestToolMac.SettingsForm.SettingsFormController.MinutesSeconds).TypeHandle)) return 106;
			if (handle.Equals (typeof (global::TestToolMac.SettingsForm.SettingsFormController).TypeHandle)) return 107;
			if (handle.Equals (typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindowController).TypeHandle)) return 108;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController).TypeHandle)) return 109;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.NewProjectDialogController).TypeHandle)) return 110;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsViewController.NSSubsizeInfo).TypeHandle)) return 111;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController.NSSubsizeInfoEditable).TypeHandle)) return 112;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController).TypeHandle)) return 113;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindowController).TypeHandle)) return 114;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FacePointsView).TypeHandle)) return 115;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FacePointsOrderedView).TypeHandle)) return 116;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendcollectionViewDelegate).TypeHandle)) return 117;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.LegendItem).TypeHandle)) return 118;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonViewBase.NSPredefinedPositionItem).TypeHandle)) return 119;
			if (handle.Equals (typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindowController).TypeHandle)) return 120;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindowController.NSComboItem).TypeHandle)) return 121;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindowController).TypeHandle)) return 122;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindowController).TypeHandle)) return 123;
			if (handle.Equals (typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindowController).TypeHandle)) return 124;
			if (handle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorController.NSDetectorDisplayInfo).TypeHandle)) return 125;
			if (handle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorController).TypeHandle)) return 126;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsViewController).TypeHandle)) return 127;
			if (handle.Equals (typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoFormController).TypeHandle)) return 128;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodEditor).TypeHandle)) return 129;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListDropdownController.Method).TypeHandle)) return 130;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListDropdownController).TypeHandle)) return 131;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListEditorController).TypeHandle)) return 132;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.WkWebViewNonEditableProxy).TypeHandle)) return 133;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController).TypeHandle)) return 134;
			if (handle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorController.NSLightSource).TypeHandle)) return 135;
			if (handle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorController).TypeHandle)) return 136;
			if (handle.Equals (typeof (global::TestToolMac.InsertLayerWindow.InsertLayerWindowController).TypeHandle)) return 137;
			if (handle.Equals (typeof (global::TestToolMac.GreetingsForm.GreetingsFormController.NSRecentFile).TypeHandle)) return 138;
			if (handle.Equals (typeof (global::TestToolMac.GreetingsForm.GreetingsFormController).TypeHandle)) return 139;
			if (handle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController.PopupMenuDelegate).TypeHandle)) return 140;
			if (handle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController.NSGradientMapComboboxItem).TypeHandle)) return 141;
			if (handle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController).TypeHandle)) return 142;
			if (handle.Equals (typeof (global::TestToolMac.EmotionsEditor.EmotionsEditorController).TypeHandle)) return 143;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorController).TypeHandle)) return 144;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorController).TypeHandle)) return 145;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopverController).TypeHandle)) return 146;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.NSApplyMaskEditorItem).TypeHandle)) return 147;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ValidationActionsMacImpl).TypeHandle)) return 148;
			if (handle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraphController).TypeHandle)) return 149;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.DropDownEditorCellViewBase).TypeHandle)) return 150;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.DropDownImageEditorCellContent).TypeHandle)) return 151;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.MacImagePickerCellView).TypeHandle)) return 152;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.NSHueColorSlider).TypeHandle)) return 153;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.TagCellLayout).TypeHandle)) return 154;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownMaskListController.FacePartInfo).TypeHandle)) return 155;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownMaskListController).TypeHandle)) return 156;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditorCellView).TypeHandle)) return 157;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDFaceWarpEditorCellView).TypeHandle)) return 158;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDNeuroFilterEditorCellView).TypeHandle)) return 159;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.VDStickerEditorCellView).TypeHandle)) return 160;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController.ListItem).TypeHandle)) return 161;
			if (handle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController).TypeHandle)) return 162;
			if (handle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.RangeListItem).TypeHandle)) return 163;
			if (handle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController).TypeHandle)) return 164;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.NSTemplateOrientationInfo).TypeHandle)) return 165;
			if (handle.Equals (typeof (global::TestToolMac.MainWindowController.NSTemplateFrameInfo).TypeHandle)) return 166;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo.NSVersionInfo).TypeHandle)) return 167;
			if (handle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController.NSDetectorVersionDisplayInfo).TypeHandle)) return 168;
			if (handle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController.NavigationDelegate).TypeHandle)) return 169;
			// Last known type, the highest id. It is a nested type, compared by its own handle
			// like the rest.
			if (handle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.NSColorRangeSlider).TypeHandle)) return 170;
			// The sentinel for an unknown handle, 4294967295. Passing it back to LookupType
			// reaches that method's default and yields the empty handle, so the two failure values
			// correspond.
			return uint.MaxValue;
		}
		/// <summary>
		/// The body is empty, so the dictionary passed in comes back with the same entries it had.
		/// No wrapper type pairs are registered from this class.
		/// </summary>
		void global::ObjCRuntime.IManagedRegistrar.RegisterWrapperTypes (global::System.Collections.Generic.Dictionary<global::System.RuntimeTypeHandle, global::System.RuntimeTypeHandle> type)
		{
		}
		/// <summary>
		/// Builds a new managed object for a known type around an existing native handle, using
		/// that type's constructor that takes a NativeHandle. Each successful call allocates a
		/// fresh instance, and nothing here caches or reuses one for the same handle. The result is
		/// null when the type is not listed.
		/// </summary>
		global::ObjCRuntime.INativeObject? global::ObjCRuntime.IManagedRegistrar.ConstructNSObject (global::System.RuntimeTypeHandle typeHandle, global::ObjCRuntime.NativeHandle nativeHandle)
		{
			// The branch order differs from the numbering in LookupType, which is harmless because
			// each handle matches at most one exact-equality test. Only the number of tests run
			// before a match changes.
			if (typeHandle.Equals (typeof (global::ControlLibrary.NSMultiSlider.NSMultiSlider).TypeHandle))
				return new global::ControlLibrary.NSMultiSlider.NSMultiSlider (nativeHandle);
			if (typeHandle.Equals (typeof (global::ControlLibrary.NSMultiSlider.NSNubControl).TypeHandle))
				return new global::ControlLibrary.NSMultiSlider.NSNubControl (nativeHandle);
			// Types present in LookupType but missing here, such as NSLayerInfo (id 1), match no
			// branch and give null.
			if (typeHandle.Equals (typeof (global::TestToolMac.MainWindow).TypeHandle))
				return new global::TestToolMac.MainWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MainWindowController).TypeHandle))
				return new global::TestToolMac.MainWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MyNSApplication).TypeHandle))
				return new global::TestToolMac.MyNSApplication (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.TestPhotoCollectionViewItem).TypeHandle))
				return new global::TestToolMac.TestPhotoCollectionViewItem (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.TestPhotoStateView).TypeHandle))
				return new global::TestToolMac.TestPhotoStateView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.Utilities.AccumulatingMessageAlert).TypeHandle))
				return new global::TestToolMac.Utilities.AccumulatingMessageAlert (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.Utilities.AccumulatingMessageAlertController).TypeHandle))
				return new global::TestToolMac.Utilities.AccumulatingMessageAlertController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.UpdateDialog.UpdateDialog).TypeHandle))
				return new global::TestToolMac.UpdateDialog.UpdateDialog (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.UpdateDialog.UpdateDialogController).TypeHandle))
				return new global::TestToolMac.UpdateDialog.UpdateDialogController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialog).TypeHandle))
				return new global::TestToolMac.TweenFramesDialog.TweenFramesDialog (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.TweenFramesDialog.TweenFramesDialogController).TypeHandle))
				return new global::TestToolMac.TweenFramesDialog.TweenFramesDialogController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.SplashScreen.SplashScreen).TypeHandle))
				return new global::TestToolMac.SplashScreen.SplashScreen (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.SplashScreen.SplashScreenController).TypeHandle))
				return new global::TestToolMac.SplashScreen.SplashScreenController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.SettingsForm.SettingsForm).TypeHandle))
				return new global::TestToolMac.SettingsForm.SettingsForm (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.SettingsForm.SettingsFormController).TypeHandle))
				return new global::TestToolMac.SettingsForm.SettingsFormController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindow).TypeHandle))
				return new global::TestToolMac.RestoreDocuments.RestoreDocumentsWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.RestoreDocuments.RestoreDocumentsWindowController).TypeHandle))
				return new global::TestToolMac.RestoreDocuments.RestoreDocumentsWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialog).TypeHandle))
				return new global::TestToolMac.ProjectEditors.EditProjectDialog (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.EditProjectDialogController).TypeHandle))
				return new global::TestToolMac.ProjectEditors.EditProjectDialogController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.NewProjectDialog).TypeHandle))
				return new global::TestToolMac.ProjectEditors.NewProjectDialog (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.NewProjectDialogController).TypeHandle))
				return new global::TestToolMac.ProjectEditors.NewProjectDialogController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.ProjectTypeView).TypeHandle))
				return new global::TestToolMac.ProjectEditors.ProjectTypeView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.PsdSelectionView).TypeHandle))
				return new global::TestToolMac.ProjectEditors.PsdSelectionView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindow).TypeHandle))
				return new global::TestToolMac.ProjectEditors.SubsizesConfigureWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController).TypeHandle))
				return new global::TestToolMac.ProjectEditors.SubsizesConfigureWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindow).TypeHandle))
				return new global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindowController).TypeHandle))
				return new global::TestToolMac.PositionEditors.StickerEditor.StickerEditorWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindow).TypeHandle))
				return new global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindowController).TypeHandle))
				return new global::TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog.ObjectsFilterWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindow).TypeHandle))
				return new global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindowController).TypeHandle))
				return new global::TestToolMac.PositionEditors.SpecialFacePosition.SpecialPositionEditorWindowController (nativeHandle);
			// FacePointsOrderedView is tested before FacePointsView. The order has no effect
			// because the match is exact, so neither branch can catch the other's handle.
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FacePointsOrderedView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.FacePointsOrderedView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FacePointsView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.FacePointsView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemViewController).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.FaceViewLegendItemViewController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteAnimalFaceView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteAnimalFaceView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteFaceView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteFaceViewWithoutCenters).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteFaceViewWithoutCenters (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteRefinedFaceView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteSkeletonView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteSkeletonView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.SpriteTattooFaceView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.SpriteTattooFaceView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.Internals.StickersGroupSidebarView).TypeHandle))
				return new global::TestToolMac.PositionEditors.Internals.StickersGroupSidebarView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindow).TypeHandle))
				return new global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindowController).TypeHandle))
				return new global::TestToolMac.PositionEditors.FaceEditor.FaceEditorWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.PanAndZoomImageUI.PanAndZoomImageViewWithAim).TypeHandle))
				return new global::TestToolMac.PanAndZoomImageUI.PanAndZoomImageViewWithAim (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindow).TypeHandle))
				return new global::TestToolMac.OrientationManagement.InsertOrientationWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.InsertOrientationWindowController).TypeHandle))
				return new global::TestToolMac.OrientationManagement.InsertOrientationWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindow).TypeHandle))
				return new global::TestToolMac.OrientationManagement.JoinDocumentsWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.JoinDocumentsWindowController).TypeHandle))
				return new global::TestToolMac.OrientationManagement.JoinDocumentsWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindow).TypeHandle))
				return new global::TestToolMac.OrientationManagement.SplitDocumentsWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.OrientationManagement.SplitDocumentsWindowController).TypeHandle))
				return new global::TestToolMac.OrientationManagement.SplitDocumentsWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditor).TypeHandle))
				return new global::TestToolMac.NoMetaEditor.NoMetaEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.NoMetaEditor.NoMetaEditorController).TypeHandle))
				return new global::TestToolMac.NoMetaEditor.NoMetaEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsView).TypeHandle))
				return new global::TestToolMac.MultiPhotoForm.FilterOptionsView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MultiPhotoForm.FilterOptionsViewController).TypeHandle))
				return new global::TestToolMac.MultiPhotoForm.FilterOptionsViewController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoForm).TypeHandle))
				return new global::TestToolMac.MultiPhotoForm.MultiPhotoForm (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MultiPhotoForm.MultiPhotoFormController).TypeHandle))
				return new global::TestToolMac.MultiPhotoForm.MultiPhotoFormController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListDropdown).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodListDropdown (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListDropdownController).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodListDropdownController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListEditor).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodListEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodListEditorController).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodListEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodView).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindow).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController).TypeHandle))
				return new global::TestToolMac.MethodEditor.MethodHelpWindow.MethodHelpWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditor).TypeHandle))
				return new global::TestToolMac.LightArtistEditor.LightArtistEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.LightArtistEditor.LightArtistEditorController).TypeHandle))
				return new global::TestToolMac.LightArtistEditor.LightArtistEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.InsertLayerWindow.InsertLayerWindow).TypeHandle))
				return new global::TestToolMac.InsertLayerWindow.InsertLayerWindow (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.GreetingsForm.GreetingsForm).TypeHandle))
				return new global::TestToolMac.GreetingsForm.GreetingsForm (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.GreetingsForm.GreetingsFormController).TypeHandle))
				return new global::TestToolMac.GreetingsForm.GreetingsFormController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.GreetingsForm.RecentFileView).TypeHandle))
				return new global::TestToolMac.GreetingsForm.RecentFileView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditor).TypeHandle))
				return new global::TestToolMac.GradientColorEditor.GradientColorEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.GradientColorEditor.GradientColorEditorController).TypeHandle))
				return new global::TestToolMac.GradientColorEditor.GradientColorEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.EmotionsEditor.EmotionsEditor).TypeHandle))
				return new global::TestToolMac.EmotionsEditor.EmotionsEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.EmotionsEditor.EmotionsEditorController).TypeHandle))
				return new global::TestToolMac.EmotionsEditor.EmotionsEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditor).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorController).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.MaskSettingsEditor.DynamicMaskDetectionEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditor).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorController).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopver).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopver (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopverController).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MasksPartsPopverController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraph).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraph (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraphController).TypeHandle))
				return new global::TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph.MaskDependenciesGraphController (nativeHandle);
			// Only the handle of this concrete type matches. DropDownEditorCellViewBase (id 150 in
			// LookupType) has no branch and gives null.
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.DropDownImageEditorCellContent).TypeHandle))
				return new global::TestToolMac.CustomUI.DropDownImageEditorCellContent (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.MacImagePickerCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.MacImagePickerCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.NSHueColorSlider).TypeHandle))
				return new global::TestToolMac.CustomUI.NSHueColorSlider (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownList).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownList (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListController).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownListController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownMaskList).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownMaskList (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownMaskListController).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownMaskListController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditorCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDEdgeDetectionGpuEditorCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDFaceWarpEditorCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDFaceWarpEditorCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDMaskEditorCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDMaskEditorCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDNeuroFilterEditorCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDNeuroFilterEditorCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDStickerEditorCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDStickerEditorCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.CollectionViewWithKeyHandling).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownListInternals.CollectionViewWithKeyHandling (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItem).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItem (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemView).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListItemView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListPopoverDelegate).TypeHandle))
				return new global::TestToolMac.CustomUI.VDDropdownListInternals.VDDropdownListPopoverDelegate (nativeHandle);
			// This controller can be built here, but the open generic ModalMacTypeEditor
			// definition has no branch, so its handle returns null.
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController).TypeHandle))
				return new global::TestToolMac.CustomUI.ModalTypeEditor.NSModalEditorWindowController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacCellView).TypeHandle))
				return new global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacCellView (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController).TypeHandle))
				return new global::TestToolMac.CustomUI.FlaggedEnumEditorMac.FlaggedEnumEditorMacPopoverController (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditor).TypeHandle))
				return new global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditor (nativeHandle);
			if (typeHandle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController).TypeHandle))
				return new global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController (nativeHandle);
			// The last branch is a nested type, built through its own NativeHandle constructor
			// like the top-level types.
			if (typeHandle.Equals (typeof (global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.NSColorRangeSlider).TypeHandle))
				return new global::TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorController.NSColorRangeSlider (nativeHandle);
			// Reached for any handle without a branch, including the default empty handle from
			// LookupType's fallback.
			return null;
		}
		/// <summary>
		/// Takes a type handle, a native handle and an ownership flag, but reads none of them.
		/// </summary>
		global::ObjCRuntime.INativeObject? global::ObjCRuntime.IManagedRegistrar.ConstructINativeObject (global::System.RuntimeTypeHandle typeHandle, global::ObjCRuntime.NativeHandle nativeHandle, bool owns)
		{
			// Every call returns null, so no type gets an INativeObject built through this method,
			// whatever the arguments.
			return null;
		}
	}
}

/*
 * Holds setup code and small shared helpers for the RGame class, working on fields it does not
 * declare. InitializeGlobals sets default options, loads saved ones, applies them to audio and
 * video settings, then derives colors, including the UI palette via UpdateUIBrightness. Music
 * follows a request-then-apply pattern: PlayMusicTrack only records a track number, and
 * UpdateMusicTrack, called once per tick, switches tracks and ramps the volume. GetUpgradeDesc2
 * builds on GetButtonPrompt, which picks gamepad or keyboard/mouse names from the input object.
 * InitCharInfo fills a fixed per-character metrics table, and NewAchievement queues staggered
 * popups on UI layer 2.
 */
using UnityEngine;

namespace Ralvelia {
	public partial class RGame {
		
		/// <summary>
		/// Rebuilds the per-character metrics table from scratch, so calling it twice gives the
		/// same result. The array is indexed directly by character code and must hold at least 122
		/// entries, because the highest explicit write is index 121.
		/// </summary>
		public void InitCharInfo() {
			// Zeroes every field of every entry first, so any code without an explicit block below
			// is left with all-zero width, height, offsets and advance. Skipped codes include
			// 34–39, 64, 94, 96 and everything above 121.
			for (int i=0; i<NUM_TEXT_CHARS; ++i) {
				char_infos[i].x = 0;
				char_infos[i].y = 0;
				char_infos[i].width = 0;
				char_infos[i].height = 0;
				char_infos[i].xoffset = 0;
				char_infos[i].yoffset = 0;
				char_infos[i].xadvance = 0;
			}
			// Explicit entries begin at code 32 and follow in rising order. Each block sets all
			// seven fields of one entry, so the entries are independent and can be reordered or
			// edited one at a time.
			char_infos[32].x = 252;
			char_infos[32].y = 0;
			char_infos[32].width = 3;
			char_infos[32].height = 3;
			char_infos[32].xoffset = -1;
			char_infos[32].yoffset = 37;
			char_infos[32].xadvance = 11;
			char_infos[33].x = 243;
			char_infos[33].y = 94;
			char_infos[33].width = 11;
			char_infos[33].height = 31;
			char_infos[33].xoffset = 0;
			char_infos[33].yoffset = 9;
			char_infos[33].xadvance = 11;
			// Codes 34 to 39 are skipped here, so they keep the zeroed values from the loop.
			char_infos[40].x = 0;
			char_infos[40].y = 0;
			char_infos[40].width = 15;
			char_infos[40].height = 40;
			char_infos[40].xoffset = -1;
			char_infos[40].yoffset = 8;
			char_infos[40].xadvance = 10;
			char_infos[41].x = 15;
			char_infos[41].y = 0;
			char_infos[41].width = 15;
			char_infos[41].height = 40;
			char_infos[41].xoffset = -4;
			char_infos[41].yoffset = 8;
			char_infos[41].xadvance = 10;
			char_infos[42].x = 150;
			char_infos[42].y = 183;
			char_infos[42].width = 18;
			char_infos[42].height = 17;
			char_infos[42].xoffset = 2;
			char_infos[42].yoffset = 9;
			char_infos[42].xadvance = 20;
			char_infos[43].x = 10;
			char_infos[43].y = 165;
			char_infos[43].width = 26;
			char_infos[43].height = 27;
			char_infos[43].xoffset = 4;
			char_infos[43].yoffset = 13;
			char_infos[43].xadvance = 33;
			char_infos[44].x = 194;
			char_infos[44].y = 182;
			char_infos[44].width = 10;
			char_infos[44].height = 10;
			char_infos[44].xoffset = -2;
			char_infos[44].yoffset = 33;
			char_infos[44].xadvance = 11;
			char_infos[45].x = 104;
			char_infos[45].y = 96;
			char_infos[45].width = 12;
			char_infos[45].height = 5;
			char_infos[45].xoffset = 0;
			char_infos[45].yoffset = 25;
			char_infos[45].xadvance = 12;
			char_infos[46].x = 204;
			char_infos[46].y = 182;
			char_infos[46].width = 6;
			char_infos[46].height = 7;
			char_infos[46].xoffset = 0;
			char_infos[46].yoffset = 33;
			char_infos[46].xadvance = 11;
			char_infos[47].x = 79;
			char_infos[47].y = 0;
			char_infos[47].width = 15;
			char_infos[47].height = 35;
			char_infos[47].xoffset = -2;
			char_infos[47].yoffset = 8;
			char_infos[47].xadvance = 11;
			char_infos[48].x = 54;
			char_infos[48].y = 39;
			char_infos[48].width = 24;
			char_infos[48].height = 32;
			char_infos[48].xoffset = -1;
			char_infos[48].yoffset = 8;
			char_infos[48].xadvance = 22;
			char_infos[49].x = 196;
			char_infos[49].y = 126;
			char_infos[49].width = 17;
			char_infos[49].height = 31;
			char_infos[49].xoffset = 3;
			char_infos[49].yoffset = 9;
			char_infos[49].xadvance = 22;
			char_infos[50].x = 78;
			char_infos[50].y = 39;
			char_infos[50].width = 23;
			char_infos[50].height = 32;
			char_infos[50].xoffset = -1;
			char_infos[50].yoffset = 8;
			char_infos[50].xadvance = 22;
			char_infos[51].x = 166;
			char_infos[51].y = 32;
			char_infos[51].width = 21;
			char_infos[51].height = 32;
			char_infos[51].xoffset = 0;
			char_infos[51].yoffset = 8;
			char_infos[51].xadvance = 22;
			char_infos[52].x = 150;
			char_infos[52].y = 96;
			char_infos[52].width = 24;
			char_infos[52].height = 31;
			char_infos[52].xoffset = -1;
			char_infos[52].yoffset = 9;
			char_infos[52].xadvance = 22;
			char_infos[53].x = 174;
			char_infos[53].y = 95;
			char_infos[53].width = 23;
			char_infos[53].height = 31;
			char_infos[53].xoffset = -1;
			char_infos[53].yoffset = 9;
			char_infos[53].xadvance = 22;
			char_infos[54].x = 23;
			char_infos[54].y = 134;
			char_infos[54].width = 22;
			char_infos[54].height = 31;
			char_infos[54].xoffset = -1;
			char_infos[54].yoffset = 9;
			char_infos[54].xadvance = 22;
			char_infos[55].x = 155;
			char_infos[55].y = 127;
			char_infos[55].width = 22;
			char_infos[55].height = 31;
			char_infos[55].xoffset = 1;
			char_infos[55].yoffset = 9;
			char_infos[55].xadvance = 22;
			char_infos[56].x = 101;
			char_infos[56].y = 33;
			char_infos[56].width = 22;
			char_infos[56].height = 32;
			char_infos[56].xoffset = 0;
			char_infos[56].yoffset = 8;
			char_infos[56].xadvance = 22;
			char_infos[57].x = 123;
			char_infos[57].y = 33;
			char_infos[57].width = 22;
			char_infos[57].height = 32;
			char_infos[57].xoffset = 1;
			char_infos[57].yoffset = 8;
			char_infos[57].xadvance = 22;
			char_infos[58].x = 242;
			char_infos[58].y = 157;
			char_infos[58].width = 9;
			char_infos[58].height = 24;
			char_infos[58].xoffset = 1;
			char_infos[58].yoffset = 16;
			char_infos[58].xadvance = 11;
			char_infos[59].x = 36;
			char_infos[59].y = 165;
			char_infos[59].width = 12;
			char_infos[59].height = 27;
			char_infos[59].xoffset = -2;
			char_infos[59].yoffset = 16;
			char_infos[59].xadvance = 11;
			char_infos[60].x = 125;
			char_infos[60].y = 189;
			char_infos[60].width = 25;
			char_infos[60].height = 23;
			char_infos[60].xoffset = 4;
			char_infos[60].yoffset = 15;
			char_infos[60].xadvance = 33;
			char_infos[61].x = 168;
			char_infos[61].y = 183;
			char_infos[61].width = 26;
			char_infos[61].height = 12;
			char_infos[61].xoffset = 4;
			char_infos[61].yoffset = 21;
			char_infos[61].xadvance = 33;
			char_infos[62].x = 100;
			char_infos[62].y = 190;
			char_infos[62].width = 25;
			char_infos[62].height = 23;
			char_infos[62].xoffset = 4;
			char_infos[62].yoffset = 15;
			char_infos[62].xadvance = 33;
			char_infos[63].x = 187;
			char_infos[63].y = 32;
			char_infos[63].width = 20;
			char_infos[63].height = 32;
			char_infos[63].xoffset = 0;
			char_infos[63].yoffset = 8;
			char_infos[63].xadvance = 18;
			// Code 64 is skipped, so it stays all zero.
			char_infos[65].x = 132;
			char_infos[65].y = 65;
			char_infos[65].width = 28;
			char_infos[65].height = 31;
			char_infos[65].xoffset = -4;
			char_infos[65].yoffset = 9;
			char_infos[65].xadvance = 24;
			char_infos[66].x = 220;
			char_infos[66].y = 95;
			char_infos[66].width = 23;
			char_infos[66].height = 31;
			char_infos[66].xoffset = -1;
			char_infos[66].yoffset = 9;
			char_infos[66].xadvance = 21;
			char_infos[67].x = 128;
			char_infos[67].y = 0;
			char_infos[67].width = 31;
			char_infos[67].height = 32;
			char_infos[67].xoffset = 0;
			char_infos[67].yoffset = 8;
			char_infos[67].xadvance = 30;
			char_infos[68].x = 104;
			char_infos[68].y = 65;
			char_infos[68].width = 28;
			char_infos[68].height = 31;
			char_infos[68].xoffset = -1;
			char_infos[68].yoffset = 9;
			char_infos[68].xadvance = 26;
			char_infos[69].x = 45;
			char_infos[69].y = 134;
			char_infos[69].width = 22;
			char_infos[69].height = 31;
			char_infos[69].xoffset = -1;
			char_infos[69].yoffset = 9;
			char_infos[69].xadvance = 20;
			char_infos[70].x = 67;
			char_infos[70].y = 134;
			char_infos[70].width = 22;
			char_infos[70].height = 31;
			char_infos[70].xoffset = -1;
			char_infos[70].yoffset = 9;
			char_infos[70].xadvance = 19;
			char_infos[71].x = 159;
			char_infos[71].y = 0;
			char_infos[71].width = 31;
			char_infos[71].height = 32;
			char_infos[71].xoffset = 0;
			char_infos[71].yoffset = 8;
			char_infos[71].xadvance = 31;
			char_infos[72].x = 188;
			char_infos[72].y = 64;
			char_infos[72].width = 27;
			char_infos[72].height = 31;
			char_infos[72].xoffset = -1;
			char_infos[72].yoffset = 9;
			char_infos[72].xadvance = 24;
			char_infos[73].x = 230;
			char_infos[73].y = 126;
			char_infos[73].width = 11;
			char_infos[73].height = 31;
			char_infos[73].xoffset = -1;
			char_infos[73].yoffset = 9;
			char_infos[73].xadvance = 8;
			char_infos[74].x = 111;
			char_infos[74].y = 133;
			char_infos[74].width = 22;
			char_infos[74].height = 31;
			char_infos[74].xoffset = -3;
			char_infos[74].yoffset = 9;
			char_infos[74].xadvance = 17;
			char_infos[75].x = 26;
			char_infos[75].y = 103;
			char_infos[75].width = 26;
			char_infos[75].height = 31;
			char_infos[75].xoffset = -1;
			char_infos[75].yoffset = 9;
			char_infos[75].xadvance = 19;
			char_infos[76].x = 213;
			char_infos[76].y = 126;
			char_infos[76].width = 17;
			char_infos[76].height = 31;
			char_infos[76].xoffset = -1;
			char_infos[76].yoffset = 9;
			char_infos[76].xadvance = 16;
			char_infos[77].x = 0;
			char_infos[77].y = 72;
			char_infos[77].width = 38;
			char_infos[77].height = 31;
			char_infos[77].xoffset = -1;
			char_infos[77].yoffset = 9;
			char_infos[77].xadvance = 35;
			char_infos[78].x = 222;
			char_infos[78].y = 32;
			char_infos[78].width = 31;
			char_infos[78].height = 31;
			char_infos[78].xoffset = -1;
			char_infos[78].yoffset = 9;
			char_infos[78].xadvance = 28;
			char_infos[79].x = 190;
			char_infos[79].y = 0;
			char_infos[79].width = 31;
			char_infos[79].height = 32;
			char_infos[79].xoffset = 0;
			char_infos[79].yoffset = 8;
			char_infos[79].xadvance = 31;
			char_infos[80].x = 102;
			char_infos[80].y = 102;
			char_infos[80].width = 24;
			char_infos[80].height = 31;
			char_infos[80].xoffset = -1;
			char_infos[80].yoffset = 9;
			char_infos[80].xadvance = 22;
			char_infos[81].x = 221;
			char_infos[81].y = 0;
			char_infos[81].width = 31;
			char_infos[81].height = 32;
			char_infos[81].xoffset = 0;
			char_infos[81].yoffset = 8;
			char_infos[81].xadvance = 31;
			char_infos[82].x = 77;
			char_infos[82].y = 102;
			char_infos[82].width = 25;
			char_infos[82].height = 31;
			char_infos[82].xoffset = -1;
			char_infos[82].yoffset = 9;
			char_infos[82].xadvance = 23;
			char_infos[83].x = 145;
			char_infos[83].y = 32;
			char_infos[83].width = 21;
			char_infos[83].height = 32;
			char_infos[83].xoffset = -1;
			char_infos[83].yoffset = 8;
			char_infos[83].xadvance = 19;
			char_infos[84].x = 177;
			char_infos[84].y = 126;
			char_infos[84].width = 19;
			char_infos[84].height = 31;
			char_infos[84].xoffset = 0;
			char_infos[84].yoffset = 9;
			char_infos[84].xadvance = 15;
			char_infos[85].x = 126;
			char_infos[85].y = 96;
			char_infos[85].width = 24;
			char_infos[85].height = 31;
			char_infos[85].xoffset = 0;
			char_infos[85].yoffset = 9;
			char_infos[85].xadvance = 23;
			char_infos[86].x = 52;
			char_infos[86].y = 103;
			char_infos[86].width = 25;
			char_infos[86].height = 31;
			char_infos[86].xoffset = 0;
			char_infos[86].yoffset = 9;
			char_infos[86].xadvance = 21;
			char_infos[87].x = 38;
			char_infos[87].y = 72;
			char_infos[87].width = 37;
			char_infos[87].height = 31;
			char_infos[87].xoffset = 1;
			char_infos[87].yoffset = 9;
			char_infos[87].xadvance = 33;
			char_infos[88].x = 75;
			char_infos[88].y = 71;
			char_infos[88].width = 29;
			char_infos[88].height = 31;
			char_infos[88].xoffset = -4;
			char_infos[88].yoffset = 9;
			char_infos[88].xadvance = 20;
			char_infos[89].x = 197;
			char_infos[89].y = 95;
			char_infos[89].width = 23;
			char_infos[89].height = 31;
			char_infos[89].xoffset = 0;
			char_infos[89].yoffset = 9;
			char_infos[89].xadvance = 18;
			char_infos[90].x = 215;
			char_infos[90].y = 64;
			char_infos[90].width = 26;
			char_infos[90].height = 31;
			char_infos[90].xoffset = -2;
			char_infos[90].yoffset = 9;
			char_infos[90].xadvance = 19;
			char_infos[91].x = 63;
			char_infos[91].y = 0;
			char_infos[91].width = 16;
			char_infos[91].height = 39;
			char_infos[91].xoffset = -3;
			char_infos[91].yoffset = 9;
			char_infos[91].xadvance = 10;
			char_infos[92].x = 94;
			char_infos[92].y = 0;
			char_infos[92].width = 7;
			char_infos[92].height = 35;
			char_infos[92].xoffset = 2;
			char_infos[92].yoffset = 8;
			char_infos[92].xadvance = 11;
			char_infos[93].x = 47;
			char_infos[93].y = 0;
			char_infos[93].width = 16;
			char_infos[93].height = 39;
			char_infos[93].xoffset = -3;
			char_infos[93].yoffset = 9;
			char_infos[93].xadvance = 10;
			// Codes 94 and 96 are skipped on either side of this entry, so both stay zero.
			char_infos[95].x = 79;
			char_infos[95].y = 35;
			char_infos[95].width = 22;
			char_infos[95].height = 4;
			char_infos[95].xoffset = -1;
			char_infos[95].yoffset = 45;
			char_infos[95].xadvance = 20;
			char_infos[97].x = 86;
			char_infos[97].y = 165;
			char_infos[97].width = 26;
			char_infos[97].height = 25;
			char_infos[97].xoffset = 0;
			char_infos[97].yoffset = 15;
			char_infos[97].xadvance = 25;
			char_infos[98].x = 0;
			char_infos[98].y = 103;
			char_infos[98].width = 26;
			char_infos[98].height = 31;
			char_infos[98].xoffset = -1;
			char_infos[98].yoffset = 9;
			char_infos[98].xadvance = 25;
			char_infos[99].x = 112;
			char_infos[99].y = 164;
			char_infos[99].width = 25;
			char_infos[99].height = 25;
			char_infos[99].xoffset = 0;
			char_infos[99].yoffset = 15;
			char_infos[99].xadvance = 24;
			char_infos[100].x = 160;
			char_infos[100].y = 64;
			char_infos[100].width = 28;
			char_infos[100].height = 31;
			char_infos[100].xoffset = 0;
			char_infos[100].yoffset = 9;
			char_infos[100].xadvance = 25;
			char_infos[101].x = 137;
			char_infos[101].y = 158;
			char_infos[101].width = 25;
			char_infos[101].height = 25;
			char_infos[101].xoffset = 0;
			char_infos[101].yoffset = 15;
			char_infos[101].xadvance = 24;
			char_infos[102].x = 207;
			char_infos[102].y = 32;
			char_infos[102].width = 15;
			char_infos[102].height = 32;
			char_infos[102].xoffset = 0;
			char_infos[102].yoffset = 8;
			char_infos[102].xadvance = 11;
			char_infos[103].x = 101;
			char_infos[103].y = 0;
			char_infos[103].width = 27;
			char_infos[103].height = 33;
			char_infos[103].xoffset = -1;
			char_infos[103].yoffset = 15;
			char_infos[103].xadvance = 25;
			char_infos[104].x = 0;
			char_infos[104].y = 134;
			char_infos[104].width = 23;
			char_infos[104].height = 31;
			char_infos[104].xoffset = -1;
			char_infos[104].yoffset = 9;
			char_infos[104].xadvance = 22;
			char_infos[105].x = 241;
			char_infos[105].y = 126;
			char_infos[105].width = 10;
			char_infos[105].height = 31;
			char_infos[105].xoffset = -1;
			char_infos[105].yoffset = 9;
			char_infos[105].xadvance = 8;
			char_infos[106].x = 30;
			char_infos[106].y = 0;
			char_infos[106].width = 17;
			char_infos[106].height = 39;
			// Offsets may be negative, as here with -7, so anything that reads this table must
			// treat xoffset and yoffset as signed.
			char_infos[106].xoffset = -7;
			char_infos[106].yoffset = 9;
			char_infos[106].xadvance = 8;
			char_infos[107].x = 133;
			char_infos[107].y = 127;
			char_infos[107].width = 22;
			char_infos[107].height = 31;
			char_infos[107].xoffset = -1;
			char_infos[107].yoffset = 9;
			char_infos[107].xadvance = 18;
			char_infos[108].x = 0;
			char_infos[108].y = 165;
			char_infos[108].width = 10;
			char_infos[108].height = 31;
			char_infos[108].xoffset = -1;
			char_infos[108].yoffset = 9;
			char_infos[108].xadvance = 8;
			char_infos[109].x = 48;
			char_infos[109].y = 165;
			char_infos[109].width = 38;
			char_infos[109].height = 25;
			char_infos[109].xoffset = -1;
			char_infos[109].yoffset = 15;
			char_infos[109].xadvance = 37;
			char_infos[110].x = 187;
			char_infos[110].y = 157;
			char_infos[110].width = 23;
			char_infos[110].height = 25;
			char_infos[110].xoffset = -1;
			char_infos[110].yoffset = 15;
			char_infos[110].xadvance = 22;
			char_infos[111].x = 162;
			char_infos[111].y = 158;
			char_infos[111].width = 25;
			char_infos[111].height = 25;
			char_infos[111].xoffset = 0;
			char_infos[111].yoffset = 15;
			char_infos[111].xadvance = 24;
			char_infos[112].x = 0;
			char_infos[112].y = 40;
			char_infos[112].width = 28;
			char_infos[112].height = 32;
			char_infos[112].xoffset = -2;
			char_infos[112].yoffset = 15;
			char_infos[112].xadvance = 25;
			char_infos[113].x = 28;
			char_infos[113].y = 40;
			char_infos[113].width = 26;
			char_infos[113].height = 32;
			char_infos[113].xoffset = 0;
			char_infos[113].yoffset = 15;
			char_infos[113].xadvance = 25;
			char_infos[114].x = 210;
			char_infos[114].y = 157;
			char_infos[114].width = 16;
			char_infos[114].height = 25;
			char_infos[114].xoffset = -1;
			char_infos[114].yoffset = 15;
			char_infos[114].xadvance = 12;
			char_infos[115].x = 226;
			char_infos[115].y = 157;
			char_infos[115].width = 16;
			char_infos[115].height = 25;
			char_infos[115].xoffset = -1;
			char_infos[115].yoffset = 15;
			char_infos[115].xadvance = 14;
			char_infos[116].x = 241;
			char_infos[116].y = 63;
			char_infos[116].width = 14;
			char_infos[116].height = 31;
			char_infos[116].xoffset = 0;
			char_infos[116].yoffset = 9;
			char_infos[116].xadvance = 11;
			char_infos[117].x = 33;
			char_infos[117].y = 192;
			char_infos[117].width = 23;
			char_infos[117].height = 24;
			char_infos[117].xoffset = 0;
			char_infos[117].yoffset = 16;
			char_infos[117].xadvance = 22;
			char_infos[118].x = 79;
			char_infos[118].y = 190;
			char_infos[118].width = 21;
			char_infos[118].height = 24;
			char_infos[118].xoffset = -1;
			char_infos[118].yoffset = 16;
			char_infos[118].xadvance = 17;
			char_infos[119].x = 0;
			char_infos[119].y = 196;
			char_infos[119].width = 33;
			char_infos[119].height = 24;
			char_infos[119].xoffset = -1;
			char_infos[119].yoffset = 16;
			char_infos[119].xadvance = 29;
			char_infos[120].x = 56;
			char_infos[120].y = 190;
			char_infos[120].width = 23;
			char_infos[120].height = 24;
			char_infos[120].xoffset = -3;
			char_infos[120].yoffset = 16;
			char_infos[120].xadvance = 16;
			// This is the last explicit entry. Codes 122 up to NUM_TEXT_CHARS - 1 keep the zeroed
			// values from the loop.
			char_infos[121].x = 89;
			char_infos[121].y = 133;
			char_infos[121].width = 22;
			char_infos[121].height = 31;
			char_infos[121].xoffset = -1;
			char_infos[121].yoffset = 16;
			char_infos[121].xadvance = 17;
		}
		
		/// <summary>
		/// Recomputes the eight live UI colors from the C1_ and C2_ endpoint pairs. It must run
		/// again after stats.ui_brightness changes, because nothing else shown refreshes the C_ui_
		/// fields.
		/// </summary>
		public void UpdateUIBrightness() {
			// Halving maps a brightness of 0..2 onto the lerp range 0..1. For example,
			// ui_brightness 1 gives u 0.5, the midpoint of each pair. Color.Lerp clamps its t to
			// [0,1], so values above 2 give exactly the C2_ color and negative values give the C1_
			// color.
			float u = 0.5f*stats.ui_brightness;
			C_ui_bg0 = Color.Lerp(C1_ui_bg0,C2_ui_bg0,u);
			C_ui_bg1 = Color.Lerp(C1_ui_bg1,C2_ui_bg1,u);
			C_ui_bg2 = Color.Lerp(C1_ui_bg2,C2_ui_bg2,u);
			C_ui_bg3 = Color.Lerp(C1_ui_bg3,C2_ui_bg3,u);
			C_ui_bg4 = Color.Lerp(C1_ui_bg4,C2_ui_bg4,u);
			C_ui_fg0 = Color.Lerp(C1_ui_fg0,C2_ui_fg0,u);
			C_ui_fg1 = Color.Lerp(C1_ui_fg1,C2_ui_fg1,u);
			C_ui_fg2 = Color.Lerp(C1_ui_fg2,C2_ui_fg2,u);
			}
		
		/// <summary>
		/// Returns the stored first-line text for an upgrade. num is passed straight to the indexer
		/// with no range check.
		/// </summary>
		public string GetUpgradeDesc1(int num) {
			return upgrade_desc1[num];
			}
		/// <summary>
		/// Returns the stored second-line text, except for upgrade 7, which gets "HOLD " and the
		/// current prompt for input action 4 in front. The prompt is built on every call, so it
		/// follows a switch between gamepad and keyboard.
		/// </summary>
		public string GetUpgradeDesc2(int num) {
			if (num==7)
				return "HOLD "+GetButtonPrompt(4)+
				upgrade_desc2[num];
			else
				return upgrade_desc2[num];
			}
		/// <summary>
		/// Only records the request. The switch happens on the next UpdateMusicTrack call, so
		/// several calls within one tick collapse to the last track number given.
		/// </summary>
		public void PlayMusicTrack(int track) {
			music_track_next = track;
			}
		/// <summary>
		/// Runs once per tick. On a tick where the requested track differs from the playing one, it
		/// starts the new track, sets music_fade to 1 and records the track as playing, and skips
		/// the volume ramp for that tick. On every other tick it ramps music_volume up instead.
		/// </summary>
		public void UpdateMusicTrack() {
			if (music_track_next!=music_track_playing) {
				audio.PlayMusic(music_track_next);
				music_fade = 1.0f;
				// Updating music_track_playing here means PlayMusic is called only once per
				// change, not again on every later tick.
				music_track_playing = music_track_next;
				}
			else
				music_volume = Mathf.Min(1.0f,music_volume+(FRAMETIME*2.0f));
			
			// The volume actually applied is the product of fade and volume. If either is 0 the
			// music is silent, and both must reach 1 for full volume. This is pushed every tick,
			// including the tick a track starts.
			audio.AdjustMusicVolume(music_fade*music_volume);
			audio.ContinueMusic();
			
			}
			
		/// <summary>
		/// Sets each per-event sound counter back to zero so counting starts fresh. A counter not
		/// listed here would keep its old value.
		/// </summary>
		public void ResetSoundCounts() {
			sound_spawn = 0;
			sound_hit = 0;
			sound_shield = 0;
			sound_small_die = 0;
			sound_large_die = 0;
			sound_bullet_die = 0;
			sound_shield_die = 0;
			sound_reflect_die = 0;
			sound_player_overheat = 0;
			sound_player_spawn = 0;
			}
			
		/// <summary>
		/// Creates a popup element on UI manager 2 at SCREEN_CENTER offset by 540 along x and 300
		/// along y, with text s. The id argument is not read in this body.
		/// </summary>
		public void NewAchievement(string s,int id) {
			int j = ui_manager[2].CreateUIElement(SCREEN_CENTER+
				(Vector2.up*300.0f)+(Vector2.right*540.0f),
				8100,UIElementType.ACHIEVEMENT_ADD,s);
			
			// CreateUIElement returns -1 when it makes no element. In that case nothing is flagged
			// and achieve_timer is not advanced, so no slot in the stagger is used up.
			if (j>-1) {
				ui_manager[2].ui_element[j].flash = true;
				ui_manager[2].ui_element[j].death_timer = 5.0f;
				// Each popup stores the current achieve_timer in anim_state4, then the timer moves
				// on by 5. Three achievements in a row starting from a timer of 0 therefore get 0,
				// 5 and 10, which spaces them apart. Each one also has a 5-second death_timer.
				ui_manager[2].ui_element[j].anim_state4 = achieve_timer;
				achieve_timer += 5.0f;
				}
			}
		
		/// <summary>
		/// Builds a bracketed label for an input action. In gamepad mode it returns the gamepad
		/// name only.
		/// </summary>
		public string GetButtonPrompt(int action) {
			if (using_game_pad)
				return "["+input.GetGamepadButtonName(action)+"]";
			else {
				// Both the keyboard name and the mouse name are looked up, and an empty string
				// means there is none for this action.
				string k = input.GetKeyboardButtonName(action);
				string m = input.GetMouseButtonName(action);
				
				if (k!=string.Empty) {
					// When both exist, the mouse name comes first, giving "[mouse/key]".
					if (m!=string.Empty)
						return "["+m+"/"+k+"]";
					
					return "["+k+"]";
					}
				
				// Reached when the keyboard name is empty. This returns the mouse name alone, and
				// gives "[]" if that is empty too.
				return "["+m+"]";
				}
			}
			
		/// <summary>
		/// Maps a small index to a float by a fixed table: 0 gives -1, 1 gives 0, 2 gives 2 and 3
		/// gives 1. Any other input, negative ones included, falls through to -1, the same as 0.
		/// </summary>
		public float TranslateControllerNumber(int i) {
		
			switch (i) {
				case 0:return -1.0f;
				case 1:return 0.0f;
				case 2:return 2.0f;
				case 3:return 1.0f;
				}
			
			return -1.0f;
			}
			
		/// <summary>
		/// Call order inside matters. Defaults are assigned first, then LoadFromDevice may replace
		/// them, and only after that are the values pushed to audio and QualitySettings, so the
		/// saved options take effect.
		/// </summary>
		public void InitializeGlobals() {
			random = new Random();
			bloom_settings = 0;
			
			// Fills twenty flags independently from RandomBool. This must come after random is
			// created above, on the assumption that RandomBool draws from it.
			alternating = new bool[20];
			for (int i=0; i<20; ++i)
				alternating[i] = RandomBool();
			
			achievements = new Achievements(this);
			
			// default game option settings
			option_sfx = true;
			option_music = true;
			
			option_vsync = true;
			cheats = false;
			
			// stats is created before LoadFromDevice and before UpdateUIBrightness, which reads
			// stats.ui_brightness. Moving this line below either call would leave stats unset at
			// that point.
			stats = new Stats();
			
			// load user saved options
			LoadFromDevice();
			
			// Sound effects are either full volume or muted, with no level in between. The option
			// is a plain bool.
			audio.volume_fx = option_sfx?1.0f:0.0f;
			audio.music_enabled = option_music;
			
			// Unity's vSyncCount of 1 syncs each frame to the display refresh, and 0 turns sync
			// off.
			QualitySettings.vSyncCount = option_vsync?1:0;
			
			// aim_relative is not set in this method, so its value at this point comes from
			// earlier state or from LoadFromDevice. In relative mode the aim starts at the origin,
			// otherwise at the screen center.
			aim_pos = aim_relative?Vector2.zero:SCREEN_CENTER;
			
			pause_hide = false;
			half_speed = false;
			
			pulse_out = 0.0f;
			pulse = 0.0f;
			
			score_total = 0;
			// Clears SCOREBOARDS*5 entries, so recent_scores must be at least that long or this
			// loop throws.
			for (int i=0; i<(SCOREBOARDS*5); ++i)
				recent_scores[i] = 0;
			
			// Runs after stats and any loaded brightness are in place, so the UI colors match the
			// saved setting from the first frame.
			UpdateUIBrightness();
			
			// Each C_eX0 is the component-wise midpoint of C_eX and C_black, alpha included. For
			// example, a channel of 0.8 against a black channel of 0 becomes 0.4. These are
			// computed once here and are not refreshed if the base colors change later.
			C_eA0 = Color.Lerp(C_eA,C_black,0.5f);
			C_eB0 = Color.Lerp(C_eB,C_black,0.5f);
			C_eC0 = Color.Lerp(C_eC,C_black,0.5f);
			C_eD0 = Color.Lerp(C_eD,C_black,0.5f);
			C_eE0 = Color.Lerp(C_eE,C_black,0.5f);
			C_eF0 = Color.Lerp(C_eF,C_black,0.5f);
			C_eG0 = Color.Lerp(C_eG,C_black,0.5f);
			C_eH0 = Color.Lerp(C_eH,C_black,0.5f);
			C_eI0 = Color.Lerp(C_eI,C_black,0.5f);
			C_eJ0 = Color.Lerp(C_eJ,C_black,0.5f);
			C_eK0 = Color.Lerp(C_eK,C_black,0.5f);
			C_eL0 = Color.Lerp(C_eL,C_black,0.5f);
			C_eM0 = Color.Lerp(C_eM,C_black,0.5f);
			C_eN0 = Color.Lerp(C_eN,C_black,0.5f);
			}
		}
	}

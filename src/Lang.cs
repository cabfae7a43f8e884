/*
 * Returns a localized UI string for a text slot, with the translation chosen by the global
 * Vars.country setting. Slot 1 is the language's own name, slot 2 the start prompt and slot 3 the
 * exit label. Each slot is a nested switch over country codes 1 to 13. Any slot or country code
 * outside those cases leaves the result as the empty string.
 */
using UnityEngine;


public static class Lang {

		public static string lagn (int idx){
	
			string _lang = string.Empty;

		switch (idx) {
		case 1:
			// Country codes: 1 Korean, 2 English, 3 Russian, 4 French, 5 Spanish, 6 German, 7
			// Japanese, 8 and 9 Chinese, 10 Italian, 11 Vietnamese, 12 Portuguese, 13 Indonesian.
			switch (Vars.country) {
			case 1:
				_lang = "한국어";
				break;
			case 2:
				_lang = "English";
				break;
			case 3:
				_lang = "Pусский";
				break;
			case 4:
				_lang = "Français";
				break;
			case 5:
				_lang = "Español";
				break;
			case 6:
				_lang = "Deutsche";
				break;
			case 7:
				_lang = "日本語";
				break;
			case 8:
				_lang = "中国";
				break;
			case 9:
				_lang = "中國傳統";
				break;
			case 10:
				_lang = "Italiano";
				break;
			case 11:
				_lang = "Tiếng Việt";
				break;
			case 12:
				_lang = "Português";
				break;
			case 13:
				_lang = "Bahasa Indonesia";
				break;
		}	
			break;

		case 2:
			switch (Vars.country) {
			case 1:
				_lang = "게임을 시작합니다";
				break;
			case 2:
				_lang = "TAP TO START";
				break;
			case 3:
				_lang = "начало";
				break;
			case 4:
				_lang = "début";
				break;
			case 5:
				_lang = "comienzo";
				break;
			case 6:
				_lang = "Start";
				break;
			case 7:
				_lang = "スタート";
				break;
			case 8:
				_lang = "开始";
				break;
			case 9:
				_lang = "開始";
				break;
			case 10:
				_lang = "inizio";
				break;
			case 11:
				_lang = "bắt đầu";
				break;
			case 12:
				_lang = "começar";
				break;
			case 13:
				_lang = "mulai";
				break;
		}	
			break;

		// For the exit label, only codes 1, 7, 8 and 9 have their own text; every other listed
		// country gets the English EXIT.
		case 3:
			switch (Vars.country) {
			case 1:
				_lang = "나가기";
				break;
			case 2:
				_lang = "EXIT";
				break;
			case 3:
				_lang = "EXIT";
				break;
			case 4:
				_lang = "EXIT";
				break;
			case 5:
				_lang = "EXIT";
				break;
			case 6:
				_lang = "EXIT";
				break;
			case 7:
				_lang = "やめる";
				break;
			case 8:
				_lang = "结束";
				break;
			case 9:
				_lang = "结束";
				break;
			case 10:
				_lang = "EXIT";
				break;
			case 11:
				_lang = "EXIT";
				break;
			case 12:
				_lang = "EXIT";
				break;
			case 13:
				_lang = "EXIT";
				break;
			}	
			break;
	}
		// Returns string.Empty when nothing matched, e.g. lagn(4), or any slot while Vars.country
		// is 0.
		return _lang;
}
}

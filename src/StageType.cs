/// <summary>
/// Maps a stage index to a category number through one fixed switch table, with no state, so the
/// same index always gets the same answer. Indexes 1 to 140 each have their own case, and every
/// other int, including 0, negatives and anything above 140, falls to the default. Only 1, 2, 3 and
/// 4 can come back. Across the listed cases, 1 appears 53 times, 2 appears 24 times, 3 appears 6
/// times and 4 appears 57 times.
/// </summary>
public static class StageType {
    /// <summary>
    /// The index is never range-checked, because the default arm already covers every value outside
    /// 1 to 140. For example, type(3) matches its own case and returns 3, while type(2) and type(4)
    /// both return 1.
    /// </summary>
    public static int type(int idx) {
        // This starting 0 is never returned, since every path through the switch, default
        // included, assigns result before its break. Callers can rely on a value from 1 to 4.
        int result = 0;
        // Each case holds one assignment and a break, with no fall-through, so changing one
        // stage's category means editing only its own case. An index above 140 with no new case
        // gets 4 from the default.
        switch (idx) {
            // Indexes 1 to 30 lean toward 1: nineteen give 1, seven give 2, two give 3 (indexes 3
            // and 12) and two give 4 (indexes 6 and 15).
            case 1:
                result = 1;
                break;
            case 2:
                result = 1;
                break;
            case 3:
                result = 3;
                break;
            case 4:
                result = 1;
                break;
            case 5:
                result = 1;
                break;
            case 6:
                result = 4;
                break;
            case 7:
                result = 1;
                break;
            case 8:
                result = 1;
                break;
            case 9:
                result = 2;
                break;
            case 10:
                result = 1;
                break;
            case 11:
                result = 1;
                break;
            case 12:
                result = 3;
                break;
            case 13:
                result = 1;
                break;
            case 14:
                result = 1;
                break;
            case 15:
                result = 4;
                break;
            case 16:
                result = 1;
                break;
            case 17:
                result = 1;
                break;
            case 18:
                result = 2;
                break;
            case 19:
                result = 1;
                break;
            case 20:
                result = 1;
                break;
            case 21:
                result = 1;
                break;
            case 22:
                result = 1;
                break;
            case 23:
                result = 1;
                break;
            case 24:
                result = 1;
                break;
            case 25:
                result = 2;
                break;
            case 26:
                result = 2;
                break;
            case 27:
                result = 1;
                break;
            case 28:
                result = 2;
                break;
            case 29:
                result = 2;
                break;
            case 30:
                result = 2;
                break;
            // From index 31 through 90 the table shifts toward 4: 37 of these 60 indexes give 4,
            // twelve give 1, ten give 2, and only 79 gives 3.
            case 31:
                result = 4;
                break;
            case 32:
                result = 4;
                break;
            case 33:
                result = 4;
                break;
            case 34:
                result = 4;
                break;
            case 35:
                result = 1;
                break;
            case 36:
                result = 1;
                break;
            case 37:
                result = 2;
                break;
            case 38:
                result = 4;
                break;
            case 39:
                result = 2;
                break;
            case 40:
                result = 2;
                break;
            case 41:
                result = 2;
                break;
            case 42:
                result = 1;
                break;
            case 43:
                result = 4;
                break;
            case 44:
                result = 4;
                break;
            case 45:
                result = 4;
                break;
            case 46:
                result = 1;
                break;
            case 47:
                result = 4;
                break;
            case 48:
                result = 4;
                break;
            case 49:
                result = 2;
                break;
            // Indexes 50 to 55 give 4 six times in a row, and 56 ends the run with 2. Together
            // with the 1s at indexes 19 to 24, these are the longest streaks of a single value in
            // the table.
            case 50:
                result = 4;
                break;
            case 51:
                result = 4;
                break;
            case 52:
                result = 4;
                break;
            case 53:
                result = 4;
                break;
            case 54:
                result = 4;
                break;
            case 55:
                result = 4;
                break;
            case 56:
                result = 2;
                break;
            case 57:
                result = 4;
                break;
            case 58:
                result = 1;
                break;
            case 59:
                result = 4;
                break;
            case 60:
                result = 1;
                break;
            case 61:
                result = 2;
                break;
            case 62:
                result = 4;
                break;
            case 63:
                result = 4;
                break;
            case 64:
                result = 4;
                break;
            case 65:
                result = 4;
                break;
            case 66:
                result = 4;
                break;
            case 67:
                result = 1;
                break;
            case 68:
                result = 2;
                break;
            case 69:
                result = 4;
                break;
            case 70:
                result = 1;
                break;
            case 71:
                result = 4;
                break;
            case 72:
                result = 1;
                break;
            case 73:
                result = 4;
                break;
            case 74:
                result = 4;
                break;
            case 75:
                result = 1;
                break;
            case 76:
                result = 4;
                break;
            case 77:
                result = 2;
                break;
            case 78:
                result = 4;
                break;
            case 79:
                result = 3;
                break;
            case 80:
                result = 4;
                break;
            case 81:
                result = 1;
                break;
            case 82:
                result = 4;
                break;
            case 83:
                result = 4;
                break;
            case 84:
                result = 2;
                break;
            case 85:
                result = 4;
                break;
            case 86:
                result = 4;
                break;
            case 87:
                result = 1;
                break;
            case 88:
                result = 4;
                break;
            case 89:
                result = 4;
                break;
            case 90:
                result = 4;
                break;
            // Across indexes 91 to 140, twenty-two give 1, eighteen give 4, seven give 2, and
            // three give 3 (indexes 93, 103 and 122).
            case 91:
                result = 4;
                break;
            case 92:
                result = 1;
                break;
            case 93:
                result = 3;
                break;
            case 94:
                result = 1;
                break;
            case 95:
                result = 1;
                break;
            case 96:
                result = 4;
                break;
            case 97:
                result = 1;
                break;
            case 98:
                result = 4;
                break;
            case 99:
                result = 4;
                break;
            case 100:
                result = 2;
                break;
            case 101:
                result = 4;
                break;
            case 102:
                result = 1;
                break;
            case 103:
                result = 3;
                break;
            case 104:
                result = 4;
                break;
            case 105:
                result = 1;
                break;
            case 106:
                result = 2;
                break;
            case 107:
                result = 1;
                break;
            case 108:
                result = 1;
                break;
            case 109:
                result = 4;
                break;
            case 110:
                result = 4;
                break;
            case 111:
                result = 1;
                break;
            case 112:
                result = 4;
                break;
            case 113:
                result = 2;
                break;
            case 114:
                result = 1;
                break;
            case 115:
                result = 4;
                break;
            case 116:
                result = 4;
                break;
            case 117:
                result = 4;
                break;
            case 118:
                result = 1;
                break;
            case 119:
                result = 1;
                break;
            case 120:
                result = 2;
                break;
            case 121:
                result = 1;
                break;
            case 122:
                result = 3;
                break;
            case 123:
                result = 1;
                break;
            case 124:
                result = 4;
                break;
            case 125:
                result = 1;
                break;
            case 126:
                result = 4;
                break;
            case 127:
                result = 1;
                break;
            case 128:
                result = 1;
                break;
            case 129:
                result = 4;
                break;
            case 130:
                result = 2;
                break;
            case 131:
                result = 1;
                break;
            case 132:
                result = 4;
                break;
            case 133:
                result = 1;
                break;
            case 134:
                result = 1;
                break;
            case 135:
                result = 4;
                break;
            case 136:
                result = 4;
                break;
            case 137:
                result = 2;
                break;
            case 138:
                result = 1;
                break;
            case 139:
                result = 2;
                break;
            case 140:
                result = 1;
                break;
            // Catches every index that has no case of its own and returns 4. With Vars.totalStage
            // at 300, indexes 141 to 300 all land here, as do 0 and negative values. So type(141)
            // and type(0) both return 4, the same as the explicit case 31.
            default:
                result = 4;
                break;
        }
        // Returns the one value the switch chose, with no side effects, so repeated calls change
        // no shared state.
        return result;
    }
}

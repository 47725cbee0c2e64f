/*
 * Looks up a short text description for a caller-supplied code, ignoring the caller's letter case,
 * and returns a formatted fallback for any code it does not know. Describe upper-cases the input
 * and hashes it with Fnv1aHasher.ComputeFnv1aHash, and the switch uses that hash to pick at most
 * one candidate case. Inside the chosen case, a string comparison against a StringTable.a value
 * decides whether the entry really matches. Only on a match is a second StringTable.a value
 * returned. The class keeps no fields, so calls do not depend on each other or on the order they
 * are made in.
 */
using System;

/// <summary>
/// Static and stateless: nothing is cached or changed between calls. The whole mapping lives in the
/// constant case labels and StringTable.a arguments inside Describe.
/// </summary>
public static class CodeDescriptions {
    /// <summary>
    /// Produces its result in one of two ways: a hit, meaning the hash lands on a case and the
    /// string comparison holds, returns that case's StringTable.a value; anything else returns the
    /// formatted fallback. A null code throws a NullReferenceException on the first line, because
    /// ToUpper is called on it before any check.
    /// </summary>
    public static string Describe(string code) {
        // Upper-casing first makes lookups case-insensitive: "ab1", "Ab1" and "AB1" all become the
        // key "AB1", which gives the same hash and the same result. ToUpper with no arguments
        // applies the current culture's casing rules, so the key for a given input follows
        // whatever culture the calling thread has.
        string key = code.ToUpper();
        // The hash only chooses which case to try; the string comparison inside each case decides
        // the result. Every case label must equal the value this call produces for that case's
        // upper-cased code. If the hashing changed, the labels would no longer line up and lookups
        // would fall through to the fallback.
        uint hash = Fnv1aHasher.ComputeFnv1aHash(key);
        // Switching on the hash means each call makes at most one string comparison against the
        // table, however many codes are listed. Keys whose hash matches no label skip straight to
        // the fallback after the switch.
        switch (hash) {
            // Worked path: a key that hashes to 365691641 and equals StringTable.a(58310) returns
            // StringTable.a(57498). A key that hashes to 365691641 but differs from that string
            // reaches the break below and ends up at the fallback.
            case 365691641u:
                // == on two strings compares their contents ordinally, character by character.
                // This is what separates a real match from a different key that happens to share
                // the same 32-bit hash value.
                if (key == StringTable.a(58310)) { return StringTable.a(57498); }
                // A failed comparison leaves the switch instead of trying another case, so a
                // colliding but different code is always treated as unknown. This holds even if
                // its text appears under some other label.
                break;
            // Each entry follows the same three-line pattern: hash label, guarded comparison,
            // return. To add a code, compute the hash of its upper-cased text with the same
            // hasher, then add a case with that label, a comparand and a description. C# rejects
            // two identical case labels in one switch, so two codes sharing a hash would need both
            // comparisons inside a single case.
            case 399246879u:
                if (key == StringTable.a(58309)) { return StringTable.a(57570); }
                break;
            case 400379712u:
                if (key == StringTable.a(58302)) { return StringTable.a(57742); }
                break;
            case 417157331u:
                if (key == StringTable.a(58299)) { return StringTable.a(57731); }
                break;
            case 432802117u:
                if (key == StringTable.a(58312)) { return StringTable.a(57578); }
                break;
            case 433934950u:
                if (key == StringTable.a(58301)) { return StringTable.a(57750); }
                break;
            case 467490188u:
                if (key == StringTable.a(58289)) { return StringTable.a(57763); }
                break;
            case 517278592u:
                if (key == StringTable.a(58275)) { return StringTable.a(57960); }
                break;
            case 517823045u:
                if (key == StringTable.a(58292)) { return StringTable.a(57786); }
                break;
            case 518955878u:
                // Labels that are numerically close, such as 518955878 here and 519397163 below,
                // are unrelated entries. Nearness of hash values says nothing about how the codes
                // or their descriptions relate.
                if (key == StringTable.a(58213)) { return StringTable.a(61433); }
                break;
            case 519397163u:
                if (key == StringTable.a(58071)) { return StringTable.a(60673); }
                break;
            case 534056211u:
                if (key == StringTable.a(58278)) { return StringTable.a(57968); }
                break;
            case 534600664u:
                if (key == StringTable.a(58247)) { return StringTable.a(57831); }
                break;
            case 552952401u:
                if (key == StringTable.a(58064)) { return StringTable.a(60728); }
                break;
            case 568155902u:
                if (key == StringTable.a(58249)) { return StringTable.a(57853); }
                break;
            case 584933521u:
                if (key == StringTable.a(58250)) { return StringTable.a(57839); }
                break;
            case 586507639u:
                if (key == StringTable.a(58073)) { return StringTable.a(60697); }
                break;
            case 602843973u:
                if (key == StringTable.a(58216)) { return StringTable.a(61382); }
                break;
            case 603285258u:
                if (key == StringTable.a(58074)) { return StringTable.a(60684); }
                break;
            case 618488759u:
                if (key == StringTable.a(58240)) { return StringTable.a(57759); }
                break;
            case 619077139u:
                if (key == StringTable.a(57987)) { return StringTable.a(60971); }
                break;
            case 620754425u:
                if (key == StringTable.a(58004)) { return StringTable.a(60999); }
                break;
            case 634133545u:
                if (key == StringTable.a(58319)) { return StringTable.a(57580); }
                break;
            case 637532044u:
                if (key == StringTable.a(58001)) { return StringTable.a(61034); }
                break;
            case 650911164u:
                if (key == StringTable.a(58322)) { return StringTable.a(57590); }
                break;
            case 651499544u:
                if (key == StringTable.a(58458)) { return StringTable.a(57869); }
                break;
            case 653618115u:
                if (key == StringTable.a(58076)) { return StringTable.a(60769); }
                break;
            case 668277163u:
                if (key == StringTable.a(58457)) { return StringTable.a(57877); }
                break;
            case 685054782u:
                if (key == StringTable.a(58460)) { return StringTable.a(57884); }
                break;
            case 687864901u:
                if (key == StringTable.a(58002)) { return StringTable.a(60942); }
                break;
            case 703509687u:
                if (key == StringTable.a(58214)) { return StringTable.a(61426); }
                break;
            case 703950972u:
                if (key == StringTable.a(57894)) { return StringTable.a(60796); }
                break;
            case 719301568u:
                if (key == StringTable.a(58027)) { return StringTable.a(61084); }
                break;
            case 736079187u:
                if (key == StringTable.a(58030)) { return StringTable.a(61159); }
                break;
            case 737064925u:
                if (key == StringTable.a(58211)) { return StringTable.a(61416); }
                break;
            case 738197758u:
                if (key == StringTable.a(57999)) { return StringTable.a(60933); }
                break;
            case 739771876u:
                if (key == StringTable.a(57917)) { return StringTable.a(60548); }
                break;
            case 753842544u:
                if (key == StringTable.a(58225)) { return StringTable.a(61403); }
                break;
            case 754283829u:
                if (key == StringTable.a(57891)) { return StringTable.a(60776); }
                break;
            case 769487330u:
                if (key == StringTable.a(58259)) { return StringTable.a(57804); }
                break;
            case 785279211u:
                if (key == StringTable.a(58307)) { return StringTable.a(57490); }
                break;
            case 786264949u:
                if (key == StringTable.a(58252)) { return StringTable.a(57797); }
                break;
            case 786853329u:
                if (key == StringTable.a(57990)) { return StringTable.a(60973); }
                break;
            case 805308234u:
                if (key == StringTable.a(57992)) { return StringTable.a(60930); }
                break;
            case 870153044u:
                if (key == StringTable.a(58262)) { return StringTable.a(57812); }
                break;
            case 870741424u:
                if (key == StringTable.a(58029)) { return StringTable.a(61164); }
                break;
            case 886386210u:
                if (key == StringTable.a(58290)) { return StringTable.a(57940); }
                break;
            case 888063496u:
                if (key == StringTable.a(58223)) { return StringTable.a(61390); }
                break;
            case 904296662u:
                if (key == StringTable.a(58032)) { return StringTable.a(61172); }
                break;
            case 919941448u:
                if (key == StringTable.a(58280)) { return StringTable.a(57926); }
                break;
            case 920485901u:
                if (key == StringTable.a(58261)) { return StringTable.a(57820); }
                break;
            case 920632996u:
                if (key == StringTable.a(58017)) { return StringTable.a(61069); }
                break;
            case 936719067u:
                if (key == StringTable.a(58287)) { return StringTable.a(57934); }
                break;
            case 939529186u:
                if (key == StringTable.a(58013)) { return StringTable.a(60835); }
                break;
            case 940662019u:
                if (key == StringTable.a(57918)) { return StringTable.a(60546); }
                break;
            case 954188234u:
                if (key == StringTable.a(58020)) { return StringTable.a(61079); }
                break;
            case 971407138u:
                if (key == StringTable.a(58039)) { return StringTable.a(61126); }
                break;
            case 971951591u:
                if (key == StringTable.a(58226)) { return StringTable.a(61392); }
                break;
            case 974658542u:
                if (key == StringTable.a(57856)) { return StringTable.a(60561); }
                break;
            case 1003388258u:
                if (key == StringTable.a(58362)) { return StringTable.a(57519); }
                break;
            case 1004962376u:
                if (key == StringTable.a(58042)) { return StringTable.a(61134); }
                break;
            case 1020607162u:
                if (key == StringTable.a(58277)) { return StringTable.a(57976); }
                break;
            case 1022431543u:
                if (key == StringTable.a(58140)) { return StringTable.a(61414); }
                break;
            case 1023417281u:
                if (key == StringTable.a(58014)) { return StringTable.a(61018); }
                break;
            case 1036943496u:
                if (key == StringTable.a(58361)) { return StringTable.a(57527); }
                break;
            case 1038076329u:
                if (key == StringTable.a(58200)) { return StringTable.a(61093); }
                break;
            case 1056972519u:
                if (key == StringTable.a(58011)) { return StringTable.a(61006); }
                break;
            case 1072764400u:
                if (key == StringTable.a(58138)) { return StringTable.a(61335); }
                break;
            case 1088409186u:
                if (key == StringTable.a(58207)) { return StringTable.a(61115); }
                break;
            case 1088850471u:
                if (key == StringTable.a(58041)) { return StringTable.a(61140); }
                break;
            case 1104053972u:
                if (key == StringTable.a(58364)) { return StringTable.a(57535); }
                break;
            case 1105186805u:
                if (key == StringTable.a(58018)) { return StringTable.a(61056); }
                break;
            case 1105628090u:
                if (key == StringTable.a(58044)) { return StringTable.a(60960); }
                break;
            case 1106319638u:
                if (key == StringTable.a(58137)) { return StringTable.a(61343); }
                break;
            case 1138742043u:
                if (key == StringTable.a(58195)) { return StringTable.a(61311); }
                break;
            case 1172297281u:
                if (key == StringTable.a(58198)) { return StringTable.a(61255); }
                break;
            case 1205852519u:
                if (key == StringTable.a(58197)) { return StringTable.a(61278); }
                break;
            case 1206985352u:
                if (key == StringTable.a(58135)) { return StringTable.a(61324); }
                break;
            // The labels run in ascending numeric order through the whole switch. Order has no
            // effect on which case runs, but keeping it makes it easy to spot a duplicate label
            // when inserting a new entry.
            case 1426227232u:
                if (key == StringTable.a(58101)) { return StringTable.a(60896); }
                break;
            case 1458105184u:
                // This comparand's StringTable.a argument sits far from the range used by the
                // neighbouring entries. The lookup treats it exactly like the others: compare,
                // then return StringTable.a(57417) on a match.
                if (key == StringTable.a(24090)) { return StringTable.a(57417); }
                break;
            case 1474882803u:
                if (key == StringTable.a(58175)) { return StringTable.a(57431); }
                break;
            case 1476560089u:
                if (key == StringTable.a(58102)) { return StringTable.a(60823); }
                break;
            case 1510115327u:
                if (key == StringTable.a(58111)) { return StringTable.a(60923); }
                break;
            case 1540419161u:
                if (key == StringTable.a(58333)) { return StringTable.a(57387); }
                break;
            case 1543670565u:
                if (key == StringTable.a(58104)) { return StringTable.a(60912); }
                break;
            case 1557196780u:
                // This entry returns StringTable.a(57560), the same value returned for the key
                // compared at StringTable.a(57896) further down. Two different codes therefore
                // share one description, and changing either return argument changes only that
                // code's result.
                if (key == StringTable.a(58334)) { return StringTable.a(57560); }
                break;
            case 1575107232u:
                if (key == StringTable.a(58176)) { return StringTable.a(61203); }
                break;
            case 1577225803u:
                if (key == StringTable.a(58049)) { return StringTable.a(60878); }
                break;
            case 1592326136u:
                if (key == StringTable.a(58114)) { return StringTable.a(57439); }
                break;
            case 1608662470u:
                if (key == StringTable.a(58237)) { return StringTable.a(61185); }
                break;
            case 1609103755u:
                if (key == StringTable.a(58113)) { return StringTable.a(61350); }
                break;
            case 1610781041u:
                if (key == StringTable.a(58050)) { return StringTable.a(60865); }
                break;
            case 1623583802u:
                if (key == StringTable.a(58454)) { return StringTable.a(57863); }
                break;
            case 1625881374u:
                if (key == StringTable.a(58116)) { return StringTable.a(61362); }
                break;
            case 1627558660u:
                if (key == StringTable.a(58059)) { return StringTable.a(60706); }
                break;
            case 1657862494u:
                if (key == StringTable.a(58151)) { return StringTable.a(57401); }
                break;
            case 1660569445u:
                if (key == StringTable.a(57915)) { return StringTable.a(60602); }
                break;
            case 1677891517u:
                if (key == StringTable.a(58052)) { return StringTable.a(60887); }
                break;
            case 1692006112u:
                if (key == StringTable.a(58347)) { return StringTable.a(57696); }
                break;
            case 1708783731u:
                if (key == StringTable.a(58350)) { return StringTable.a(57711); }
                break;
            case 1709328184u:
                if (key == StringTable.a(58238)) { return StringTable.a(61237); }
                break;
            case 1710461017u:
                if (key == StringTable.a(57903)) { return StringTable.a(60751); }
                break;
            case 1726105803u:
                if (key == StringTable.a(58235)) { return StringTable.a(61229); }
                break;
            case 1726547088u:
                if (key == StringTable.a(58128)) { return StringTable.a(61322); }
                break;
            case 1741750589u:
                if (key == StringTable.a(58144)) { return StringTable.a(57395); }
                break;
            case 1742883422u:
                if (key == StringTable.a(58228)) { return StringTable.a(61222); }
                break;
            case 1744457540u:
                if (key == StringTable.a(57908)) { return StringTable.a(60588); }
                break;
            case 1745149088u:
                if (key == StringTable.a(58092)) { return StringTable.a(60805); }
                break;
            case 1759116588u:
                if (key == StringTable.a(58349)) { return StringTable.a(57678); }
                break;
            case 1761779612u:
                if (key == StringTable.a(58062)) { return StringTable.a(60714); }
                break;
            case 1778704326u:
                if (key == StringTable.a(58099)) { return StringTable.a(60812); }
                break;
            case 1792083446u:
                if (key == StringTable.a(58156)) { return StringTable.a(57365); }
                break;
            case 1810435183u:
                if (key == StringTable.a(58123)) { return StringTable.a(61364); }
                break;
            case 1810582278u:
                if (key == StringTable.a(58168)) { return StringTable.a(57409); }
                break;
            case 1811126731u:
                if (key == StringTable.a(57906)) { return StringTable.a(60761); }
                break;
            case 1825638684u:
                if (key == StringTable.a(58153)) { return StringTable.a(57362); }
                break;
            case 1826227064u:
                if (key == StringTable.a(58359)) { return StringTable.a(57692); }
                break;
            case 1827212802u:
                if (key == StringTable.a(58126)) { return StringTable.a(61369); }
                break;
            case 1827904350u:
                if (key == StringTable.a(57905)) { return StringTable.a(60577); }
                break;
            case 1843990421u:
                if (key == StringTable.a(58125)) { return StringTable.a(61314); }
                break;
            case 1845814802u:
                if (key == StringTable.a(58089)) { return StringTable.a(60802); }
                break;
            case 1859193922u:
                if (key == StringTable.a(58154)) { return StringTable.a(57351); }
                break;
            case 1860915135u:
                if (key == StringTable.a(58165)) { return StringTable.a(57465); }
                break;
            case 1876559921u:
                if (key == StringTable.a(58352)) { return StringTable.a(57685); }
                break;
            case 1877104374u:
                if (key == StringTable.a(58188)) { return StringTable.a(61301); }
                break;
            case 1879222945u:
                if (key == StringTable.a(58061)) { return StringTable.a(60726); }
                break;
            case 1945347683u:
                if (key == StringTable.a(57893)) { return StringTable.a(60743); }
                break;
            case 1993561969u:
                if (key == StringTable.a(58331)) { return StringTable.a(57553); }
                break;
            case 2010780873u:
                if (key == StringTable.a(58264)) { return StringTable.a(57639); }
                break;
            case 2013590992u:
                if (key == StringTable.a(58087)) { return StringTable.a(60850); }
                break;
            case 2061658183u:
                if (key == StringTable.a(58185)) { return StringTable.a(61298); }
                break;
            case 2077450064u:
                if (key == StringTable.a(58321)) { return StringTable.a(57599); }
                break;
            case 2078435802u:
                if (key == StringTable.a(58186)) { return StringTable.a(61287); }
                break;
            case 2095213421u:
                if (key == StringTable.a(58183)) { return StringTable.a(61209); }
                break;
            case 2113123873u:
                // Shares its returned value, StringTable.a(57560), with the entry compared at
                // StringTable.a(58334). The labels differ, so each code still needs its own case
                // and its own comparison.
                if (key == StringTable.a(57896)) { return StringTable.a(57560); }
                break;
            case 2128224206u:
                if (key == StringTable.a(58271)) { return StringTable.a(57646); }
                break;
            // From here on the labels are above int.MaxValue (2147483647). They are valid only
            // because both the labels and the switched value are uint; a signed hash type could
            // never hold these values.
            case 2161779444u:
                if (key == StringTable.a(58337)) { return StringTable.a(57660); }
                break;
            case 2178115778u:
                if (key == StringTable.a(58324)) { return StringTable.a(57543); }
                break;
            case 2178557063u:
                if (key == StringTable.a(58340)) { return StringTable.a(57627); }
                break;
            case 2181367182u:
                if (key == StringTable.a(58090)) { return StringTable.a(60858); }
                break;
            case 2195334682u:
                if (key == StringTable.a(58338)) { return StringTable.a(57658); }
                break;
            case 2196467515u:
                if (key == StringTable.a(58166)) { return StringTable.a(57456); }
                break;
            case 2212803849u:
                // Like every other case, a hash hit alone returns nothing. StringTable.a(60985) is
                // returned only when the key also equals StringTable.a(57989), and on any mismatch
                // control reaches the fallback.
                if (key == StringTable.a(57989)) { return StringTable.a(60985); }
                break;
            case 2246800372u:
                if (key == StringTable.a(58163)) { return StringTable.a(57443); }
                break;
            case 2348598919u:
                // The highest label in the table. A hash greater than 2348598919, or any value
                // between labels, matches no case and leaves the switch without a comparison.
                if (key == StringTable.a(58080)) { return StringTable.a(60840); }
                // Ends the final case the same way as all the others, so a mismatch here also
                // lands on the shared fallback rather than on any default section inside the
                // switch.
                break;
        }
        // The fallback passes the original code, not the upper-cased key, as the single format
        // argument, so the caller's own casing shows up in the result. Worked example: "xq9"
        // becomes key "XQ9"; if its hash matches no label, or matches one whose comparison fails,
        // the result is string.Format(StringTable.a(60574), "xq9").
        return string.Format(StringTable.a(60574), code);
    }
}

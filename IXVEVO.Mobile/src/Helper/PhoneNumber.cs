/*
 * Turns a user-entered phone number into a grouped display string by trying per-country layouts in
 * a fixed order. Format first checks that the input is an optional plus followed by digits. It
 * then asks ValidateAndFormatNumber to accept the number for the home country, then for the
 * current country. Last, it hands plus-prefixed numbers to FormatInternationalNumber, which
 * guesses the country from the first one to three digits after the plus. ValidateAndFormatNumber
 * takes the number by ref and rewrites it only when it returns ValidNumber, so every later attempt
 * still sees the raw input, and a number nothing accepts comes back exactly as typed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Holds no mutable state; its only field is a constant, so calls do not depend on each other
    /// or on call order.
    /// </summary>
    public static class PhoneNumber
    {
        /// <summary>
        /// Upper bound on how many digits after a leading plus FormatInternationalNumber reads as a
        /// candidate country value; with 3 it tries the first one, two and three digits in turn.
        /// </summary>
        private const int _maxCoutryCodeLength = 3;
        /// <summary>
        /// Returns either the first accepted layout or mobileNumber unchanged, with no separate
        /// success flag. A CountryCodes.Unknown argument skips that country's attempt. A null
        /// mobileNumber is not checked here and reaches Regex.IsMatch, which throws
        /// ArgumentNullException.
        /// </summary>
        public static string Format(CountryCodes homeCountry, CountryCodes currentCountry, string mobileNumber)
        {
            // Starts as the raw input so every path that accepts nothing returns the original
            // string.
            string formatedNumber = mobileNumber;
            // Accepts at most one leading plus followed by at least one digit. Spaces, dashes,
            // brackets or an empty string fail, and the input is returned as typed. So the numeric
            // parses further down only ever see digits, possibly after a plus.
            if (Regex.IsMatch(mobileNumber, "^[+]{0,1}[0-9]+$")) // Validate the phone number.
            {
                // Home country first. The short-circuit matters: Unknown skips the call, and a
                // success leaves the rewritten string in formatedNumber and bypasses the
                // fallbacks. On failure the current country gets the same ref string, still the
                // raw input because a failed call never writes to it. Only if that also fails is
                // the international guess tried.
                if (homeCountry == CountryCodes.Unknown
                    || ValidateAndFormatNumber(homeCountry, ref formatedNumber) == ErrorCodes.InvalidNumber)
                {
                    // Check if we can change the formatted based on the current country.
                    if (currentCountry == CountryCodes.Unknown
                        || ValidateAndFormatNumber(currentCountry, ref formatedNumber) == ErrorCodes.InvalidNumber)
                    {
                        // Still not matches, so try to find the right format .
                        formatedNumber = FormatInternationalNumber(formatedNumber);
                    }
                }
            }
            // Either a country layout or the untouched input; the two are not distinguished for
            // the caller.
            return formatedNumber;
        }


        /// <summary>
        /// Guesses the country for a number written as plus, code, subscriber digits. It reads the
        /// first one, two, then three digits after the plus as a CountryCodes value and asks
        /// ValidateAndFormatNumber whether that country accepts the whole string. Shorter
        /// candidates win: for "+44712345678" the values 4, 44 and 447 are tried in that order. The
        /// loop stops at the first value whose branch matches both the total length and the prefix.
        /// </summary>
        private static string FormatInternationalNumber(string mobileNumber)
        {
            // Result holder; stays equal to the input unless some candidate succeeds.
            string formatedNumber = mobileNumber;
            // Without a plus the method returns at once, so digit strings that begin with a code
            // but lack the plus are left exactly as they were.
            if (mobileNumber.StartsWith("+"))
            {
                // i is the candidate code length. Index 0 holds the plus, so the code digits start
                // at index 1, and i runs from 1 up to the constant inclusive.
                for (int i = 1; i <= _maxCoutryCodeLength; i++)
                {
                    try
                    {
                        // Substring throws ArgumentOutOfRangeException when the string has fewer
                        // than i + 1 characters, and the catch below swallows it. For "+5", i = 1
                        // yields "5", while the tries for i = 2 and 3 throw and are skipped.
                        string countryCode = mobileNumber.Substring(1, i);

                        // Any integer can be cast to the enum, even one with no named member. Such
                        // a value matches no branch and comes back InvalidNumber. Passing the
                        // parameter itself by ref works because the callee writes to it only on
                        // success, so a failed try leaves the original digits for the next, longer
                        // candidate.
                        if (ValidateAndFormatNumber((CountryCodes)Convert.ToInt32(countryCode), ref mobileNumber) == ErrorCodes.ValidNumber)
                        {
                            // Copies out the rewritten string. The break matters: mobileNumber now
                            // contains spaces and other separators, and later Substring and length
                            // checks would run against that formatted text instead of the digits.
                            formatedNumber = mobileNumber;
                            break;
                        }
                    }
                    catch
                    {
                        // Pass it.
                    }
                }
            }
            // First successful layout, or the original plus-prefixed string when no candidate of
            // one to three digits matched.
            return formatedNumber;
        }

        /// <summary>
        /// Checks one country's rules and, when the number fits, rewrites mobileNumber in place
        /// with that country's grouping. Each branch takes the decimal text of the enum member's
        /// integer value as the prefix and switches on total length. It usually accepts three
        /// shapes: the national number alone, prefix plus national number, and plus, prefix,
        /// national number. Accepting cases parse the digits to a double and render them with a
        /// custom numeric format string whose digit places decide where spaces, dashes and brackets
        /// fall. Unlisted countries and any exception yield InvalidNumber with the string
        /// untouched.
        /// </summary>
        private static ErrorCodes ValidateAndFormatNumber(CountryCodes countryCode, ref string mobileNumber)
        {
            // Default outcome. Each accepting case sets ValidNumber only after its parse and
            // format have both succeeded and mobileNumber has been written, so the result and the
            // ref string stay in step.
            ErrorCodes result = ErrorCodes.InvalidNumber;
            // Any exception raised inside the branches is turned into an InvalidNumber result, so
            // Format and FormatInternationalNumber always get a value back and can move on to
            // their next attempt.
            try
            {
                // The lengths 9, 11 and 12 used here fit a two-character prefix: 11 is nine
                // national digits plus the prefix, and 12 adds the plus.
                if (countryCode == CountryCodes.Afghanistan)
                {
                    //Afghanistan http://www.dialcodes.org/Afghanistan/AF
                    //Worldwide Format:93 |Â 123 456 7890
                    //Africa Format:______|__ ___ ____
                    //International Format:93|__ ___ ____
                    //Local Format:______|0__ ___ ____

                    var countryCodeStr = ((int)CountryCodes.Afghanistan).ToString();
                    // Total character count, including a leading plus if there is one, selects the
                    // shape; the prefix itself is never stripped before measuring.
                    var length = mobileNumber.Length;
                    // A length not listed here falls out of the switch with result still
                    // InvalidNumber and mobileNumber unchanged.
                    switch (length)
                    {
                        // Nine characters are treated as the bare national number with no prefix
                        // check, so any nine digits pass. Digits 701234567 print as "70 123 4567".
                        // A leading zero would not survive, because # places print no leading
                        // zeros: "012345678" becomes "1 234 5678".
                        case 9:
                            {
                                // A double holds every integer of up to 15 digits exactly, more
                                // than the longest digit run accepted anywhere in this method, so
                                // no digit is rounded away by this conversion.
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                // Digit places are filled from the right: the last four digits go
                                // to the last group, the three before them to the middle group,
                                // and whatever remains to the first group.
                                mobileNumber = String.Format("{0:## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Eleven characters must begin with the prefix text. The pattern splits
                        // off the first two digits, so a string like 12701234567 would print as
                        // "12 70 123 4567".
                        case 11:
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must be a plus, then the prefix. A twelve-digit
                            // string without the plus is rejected here rather than reinterpreted.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                // Substring(1) drops the plus before parsing; the pattern below
                                // writes it back as a literal character at the front.
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }
                else if (countryCode == CountryCodes.Albania || countryCode == CountryCodes.Algeria
                    || countryCode == CountryCodes.Azerbaijan ||
                    countryCode == CountryCodes.Belarus || countryCode == CountryCodes.CongoDemocraticRepublic
                    || countryCode == CountryCodes.Croatia)
                {
                    //Albania http://www.dialcodes.org/Albania/AL
                    //Worldwide Format:355 |Â 123 456 7890
                    //Africa Format:______|__ ___ ____
                    //International Format:355|__ ___ ____
                    //Local Format: ______| 0__ ___ ____

                    //Algeria http://www.dialcodes.org/Algeria/DZ
                    //Worldwide Format: 213 |Â 123 456 7890
                    //Africa Format: ______|__ ___ ____
                    //International Format: 213|__ ___ ____
                    //Local Format: ______| 0__ ___ ____

                    //Azerbaijan http://www.dialcodes.org/Azerbaijan/AZ
                    //Worldwide Format:994 |Â 123 456 7890
                    //Africa Format:______|__ ___ ____
                    //International Format:994|__ ___ ____
                    //Local Format: ______| 0__ ___ ____

                    //Belarus http://www.dialcodes.org/Belarus/BY
                    //Worldwide Format: 375 (29|25) 123 45 67
                    //Africa Format: ______| (29|25) __ ___ __
                    //International Format: 375(29|25) __ ___ __
                    //Local Format: ______|8 (029|025) ___ __ __

                    //Congo, The Democratic Republic http://www.dialcodes.org/Congo/The%20Democratic%20Republic%20CD
                    //Worldwide Format: 243 |Â 123 456 7890
                    //Africa Format: ______|__ ___ ____
                    //International Format: 243|__ ___ ____
                    //Local Format: ______| 0__ ___ ____

                    //Croatia http://www.dialcodes.org/Croatia/HR
                    //Worldwide Format: 385 |Â 234 567 8912
                    //Africa Format: ______|__ ___ ____
                    //International Format:385|__ ___ ____
                    //Local Format: ______| 0__ ___ ____

                    // In above country codes numbers will start with 0
                    var countryCodeStr = ((int)CountryCodes.Albania).ToString();
                    // countryCodeStr starts as the Albania member's value and is swapped for the
                    // matching member's value. Each of the six countries sharing this branch
                    // therefore checks its own prefix while reusing the same lengths and patterns.
                    // The 12- and 13-character cases assume every member's value prints as three
                    // digits.
                    if (countryCode == CountryCodes.Algeria)
                    {
                        countryCodeStr = ((int)CountryCodes.Algeria).ToString();
                    }
                    else if (countryCode == CountryCodes.Azerbaijan)
                    {
                        countryCodeStr = ((int)CountryCodes.Azerbaijan).ToString();
                    }
                    else if (countryCode == CountryCodes.Belarus)
                    {
                        countryCodeStr = ((int)CountryCodes.Belarus).ToString();
                    }
                    else if (countryCode == CountryCodes.CongoDemocraticRepublic)
                    {
                        countryCodeStr = ((int)CountryCodes.CongoDemocraticRepublic).ToString();
                    }
                    else if (countryCode == CountryCodes.Croatia)
                    {
                        countryCodeStr = ((int)CountryCodes.Croatia).ToString();
                    }

                    // Total length selects the shape, exactly as in the branch above.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine bare digits with no prefix check, grouped 2-3-4 as in the first
                        // branch; the local forms starting with 0 in the notes are ten characters
                        // and so fall outside this case.
                        case 9:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Twelve characters are a three-character prefix plus nine digits, grouped
                        // 3-2-3-4: digits 123456789012 would print as "123 45 678 9012".
                        case 12:
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Thirteen characters must be a plus, the prefix, then nine digits; a
                        // thirteen-digit string with no plus fails this StartsWith check.
                        case 13:
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                // The plus is removed before parsing and restored by the literal
                                // plus at the start of the pattern.
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }
                else if (countryCode == CountryCodes.Armenia || countryCode == CountryCodes.Bhutan
                    || countryCode == CountryCodes.Cambodia)
                {
                    //Armenia http://www.dialcodes.org/Armenia/AM
                    //Worldwide Format: 374 |Â 12 345 678
                    //Africa Format: ______| __ ______ ___
                    //International Format: 374|__ ___ ___
                    //Local Format: ______| 0__ ___ ___

                    //Bhutan http://www.dialcodes.org/Bhutan/BT
                    //Worldwide Format:975 |Â 1612 342 average length 3-7 digits
                    //Africa Format:______|__ ___ _____
                    //International Format:975|__ ___ _____
                    //Local Format: ______| 0__ ___ _____

                    //Cambodia http://www.dialcodes.org/Cambodia/KH
                    //Worldwide Format: 855 |Â 12 345 678
                    //Africa Format: ______|__ ______ ___
                    //International Format: 855|__ ___ ___
                    //Local Format:______| 0__ ___ ___
                    // In above the group length can be 1,2,3 so there is no way to validate Format 
                    // in general 

                    var countryCodeStr = ((int)CountryCodes.Armenia).ToString();
                    // Same defaulting scheme: the Armenia member's value unless the member is
                    // Bhutan or Cambodia, so each of the three checks its own prefix against the
                    // shared lengths.
                    if (countryCode == CountryCodes.Bhutan)
                    {
                        countryCodeStr = ((int)CountryCodes.Bhutan).ToString();
                    }
                    else if (countryCode == CountryCodes.Cambodia)
                    {
                        countryCodeStr = ((int)CountryCodes.Cambodia).ToString();
                    }
                    // Lengths here fit an eight-digit national number: 8 alone, 11 with a
                    // three-character prefix, 12 with plus and prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, grouped 2-3-3: 12345678 prints
                        // as "12 345 678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Eleven characters must start with the prefix; the pattern 3-2-3-3 sets
                        // the prefix apart and then groups the eight national digits as in the
                        // bare case.
                        case 11:
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Plus, three-character prefix and eight digits; the leading plus is
                        // stripped for parsing and written back by the pattern.
                        case 12:
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Andorra)
                {
                    //Andorra http://www.dialcodes.org/Andorra/AD
                    //Worldwide Format:376 |Â 123 account upto 8 digits
                    //Africa Format21376 |Â 123 456/______|61234 567
                    //International Format:376|__ ______
                    //Local Format:376|__ ______

                    var countryCodeStr = ((int)CountryCodes.Andorra).ToString();
                    // Lengths fit a six-digit national number: 6 alone, 9 with a three-character
                    // prefix, 10 with the plus added.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Six bare digits as three pairs, with no prefix check: 123456 prints as
                        // "12 34 56".
                        case 6:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 9:
                            // Nine characters must start with the prefix, then the six national
                            // digits follow in pairs: digits 123456789 would print as "123 45 67
                            // 89".
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            // Ten characters: plus, prefix, six digits; rendered with the same
                            // pairs after a plus-prefixed code group.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Angola)
                {
                    //Angola http://www.dialcodes.org/Angola/AO
                    //Worldwide Format: 244|Â account can be 9 digits
                    //Africa Format:21274 or 21244|______9 | [1 | 2] ______| ____ ____ 2264
                    //International Format:244|_ ___ ___
                    //Local Format:244|_ ___ ___
                    var countryCodeStr = ((int)CountryCodes.Angola).ToString();
                    // Lengths fit a nine-digit national number, with a three-character prefix in
                    // the longer cases.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine bare digits with no prefix check, grouped 2-4-3: 123456789 prints
                        // as "12 3456 789".
                        case 9:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## #### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must start with the prefix; the pattern 3-2-4-3
                            // isolates the prefix and then repeats the national grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## #### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, nine digits; only the plus form
                            // reaches this case for a nine-digit national number.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## #### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Aruba || countryCode == CountryCodes.Belize
                    || countryCode == CountryCodes.Brunei
                    || countryCode == CountryCodes.Burundi || countryCode == CountryCodes.CapeVerde
                    || countryCode == CountryCodes.Comoros)
                {
                    //Belize http://www.dialcodes.org/Belize/BZ
                    //Worldwide Format: 501 |Â account can be 7 digits
                    //Africa Format: ______|__ ______
                    //International Format: 501|_ ___ ____
                    //Local Format: 501|_ ___ ____ 2345

                    //Brunei http://www.dialcodes.org/Brunei_Darussalam/BN
                    //Worldwide Format: 673 |Â account can be 7 digits
                    //Africa Format:______|__ ______
                    //International Format:673|_ ____ ___
                    //Local Format:673|_ ____ ____

                    //Burundi http://www.dialcodes.org/Burundi/BI
                    //Worldwide Format:257 |Â account can be 7 digits
                    //Africa Format:______|__ ______
                    //International Format:257|_ __ ____
                    //Local Format:257|_ __ ___ ___

                    //Cape Verde http://www.dialcodes.org/Cape%20Verde/CV
                    //Worldwide Format: 238 |Â account can be 7 digits
                    //Africa Format:______|__ ______
                    //International Format:238|___ ___
                    //Local Format:238|___ ___

                    //Comoros http://www.dialcodes.org/Comoros/KM
                    //Worldwide Format: 269 |Â account can be 7 digits
                    //Africa Format: ______|__ ______
                    //International Format: 269|_ __ ___
                    //Local Format: 269|_ __ ____
                    var countryCodeStr = ((int)CountryCodes.Aruba).ToString();
                    // countryCodeStr defaults to the Aruba member's value and is replaced for each
                    // of the other five members sharing these lengths, which assume a
                    // three-character prefix.
                    if (countryCode == CountryCodes.Belize)
                    {
                        countryCodeStr = ((int)CountryCodes.Belize).ToString();
                    }
                    else if (countryCode == CountryCodes.Brunei)
                    {
                        countryCodeStr = ((int)CountryCodes.Brunei).ToString();
                    }
                    else if (countryCode == CountryCodes.Burundi)
                    {
                        countryCodeStr = ((int)CountryCodes.Burundi).ToString();
                    }
                    else if (countryCode == CountryCodes.CapeVerde)
                    {
                        countryCodeStr = ((int)CountryCodes.CapeVerde).ToString();
                    }
                    else if (countryCode == CountryCodes.Comoros)
                    {
                        countryCodeStr = ((int)CountryCodes.Comoros).ToString();
                    }

                    // Lengths fit a seven-digit national number: 7 alone, 10 with the prefix, 11
                    // with the plus added.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Seven bare digits with no prefix check, grouped 3-4: 1234567 prints as
                        // "123 4567".
                        case 7:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            // Ten characters must start with the prefix; the prefix becomes its
                            // own group of three ahead of the 3-4 national grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters: plus, prefix, seven digits; the plus is stripped
                            // for parsing and restored by the pattern.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.AscensionIsland)
                {
                    //Ascension Island
                    //Worldwide Format: 247 |Â account can be 4 or 7 digits
                    //Africa Format: ______|__ ______
                    //International Format: 247||___ ____/247|___|___
                    //Local Format: 247||___ ____/247|___|___

                    var countryCodeStr = ((int)CountryCodes.AscensionIsland).ToString();
                    // Lengths fit a four-digit national number with a three-character prefix in
                    // the longer cases.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Four bare digits with no separators. The round trip through a double
                        // leaves the text unchanged unless it began with zeros, which # places
                        // drop: "0123" becomes "123".
                        case 4:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 7:
                            // Seven characters must start with the prefix; the prefix is set off
                            // from the four national digits by a single space.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 8:
                            // Eight characters: plus, prefix, four digits, printed as plus, code,
                            // space, number.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }


                else if (countryCode == CountryCodes.Australia)
                {
                    //Australia http://www.dialcodes.org/Australia/AU
                    //Worldwide Format: 61 |Â account gets variable from 6
                    //Africa Format: 212______| 04______ 9 8765-1235/212______| 4 _901 9187
                    //International Format: 61|4__ ___ ___ 7890
                    //Local Format:+61|4__ ___ ___ 4567 or 0 4__ ___ ___ 7890

                    var countryCodeStr = ((int)CountryCodes.Australia).ToString();
                    // This branch only accepts numbers whose national part begins with 4, checked
                    // in every case below.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten characters must start with "04". The zero place at the front of the
                        // pattern restores the zero the parse drops: 0412345678 parses to
                        // 412345678 and prints as "0412 345 678".
                        case 10:
                            if (mobileNumber.StartsWith("04"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must be the two-character prefix followed by 4.
                            // The national part here carries no leading 0, and the pattern groups
                            // it 2-3-3-3 with the prefix first.
                            if (mobileNumber.StartsWith(countryCodeStr + "4"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must be plus, prefix and 4; any other first
                            // national digit is rejected even when the length fits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr + "4"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Austria || countryCode == CountryCodes.Colambia)
                {
                    //Austria http://www.dialcodes.org/Austria/AT
                    //Worldwide Format: 43 | account can be 6 to 11
                    //Africa Format: | Varies phone number will be account of area and place... 
                    //International Format: 43 |__ ___ ___
                    //Local Format: 43 |0__ ___ ___

                    //Colambia http://www.dialcodes.org/Colombia/CO
                    //Worldwide Format:57 |Â account is variable from 7
                    //Africa Format:______|__ ______
                    //International Format:57|__ ___ ___
                    //Local Format:57|(0__) ___ ___

                    var countryCodeStr = ((int)CountryCodes.Austria).ToString();
                    // countryCodeStr is the Austria member's value unless the member is Colambia;
                    // both share lengths that assume a two-character prefix.
                    if (countryCode == CountryCodes.Colambia)
                    {
                        countryCodeStr = ((int)CountryCodes.Colambia).ToString();
                    }

                    // Lengths fit a ten-digit national number: 10 alone, 12 with the prefix, 13
                    // with the plus.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten bare digits with no prefix check, grouped 3-3-4: 1234567890 prints
                        // as "123 456 7890".
                        case 10:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must start with the prefix; the pattern puts the
                            // two-character prefix first and then the 3-3-4 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, ten digits; stripped and restored
                            // plus as in every branch.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Bahrain || countryCode == CountryCodes.Benin
                    || countryCode == CountryCodes.Cyprus)
                {
                    //Bahrain http://www.dialcodes.org/Bahrain/BH
                    //Worldwide Format: 973 |Â 123 456 7890
                    //Africa Format: ______| __ ______ ___
                    //International Format: 973|___ ___ ___
                    //Local Format: ______| 0__ ___ ___

                    //Benin http://www.dialcodes.org/Benin/BJ
                    //Worldwide Format:229 |Â account is 4 or 8
                    //Africa Format:______|__ ______
                    //International Format:229|__ __ ____
                    //Local Format:229|__ __ ____

                    //Cyprus http://www.dialcodes.org/Cyprus/CY
                    //Worldwide Format: 357 |Â account is 7 or 8
                    //Africa Format: ______|__ ______
                    //International Format: 357|_ ___ ____
                    //Local Format: 357|_ ___ ____ 2345
                    var countryCodeStr = ((int)CountryCodes.Bahrain).ToString();
                    // Default is the Bahrain member's value, replaced for Benin or Cyprus so each
                    // checks its own prefix against lengths that assume three characters.
                    if (countryCode == CountryCodes.Benin)
                    {
                        countryCodeStr = ((int)CountryCodes.Benin).ToString();
                    }
                    else if (countryCode == CountryCodes.Cyprus)
                    {
                        countryCodeStr = ((int)CountryCodes.Cyprus).ToString();
                    }
                    // Lengths fit an eight-digit national number: 8, 11 and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, in two blocks of four: 12345678
                        // prints as "1234 5678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:#### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix, printed as prefix then
                            // the two four-digit blocks.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }
                else if (countryCode == CountryCodes.Bangladesh)
                {
                    //Bangladesh http://www.dialcodes.org/Bangladesh/BD
                    //Worldwide Format:880 |Â 1812 345 678
                    //Africa Format:______|__ ______
                    //International Format:880|__ ___ ___
                    //Local Format:880|__ ___ ___

                    var countryCodeStr = ((int)CountryCodes.Bangladesh).ToString();
                    // Lengths fit a ten-digit national number with a three-character prefix: 10,
                    // 13 and 14.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten bare digits with no prefix check, grouped 2-4-4: 1234567890 prints
                        // as "12 3456 7890".
                        case 10:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters must start with the prefix; the pattern 3-2-4-4
                            // puts the prefix ahead of the national grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 14:
                            // Fourteen characters is the longest input any branch accepts; after
                            // the plus is stripped, thirteen digits still convert to a double
                            // exactly.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }
                else if (countryCode == CountryCodes.Bolivia)
                {
                    //Bolivia http://www.dialcodes.org/Bolivia/BO
                    //Worldwide Format: 591 |Â account is 8 digits
                    //Africa Format: ______|__ ______
                    //International Format: 591|_ ___ ____
                    //Local Format: 591|_ ___ ____

                    var countryCodeStr = ((int)CountryCodes.Bolivia).ToString();
                    // Lengths fit an eight-digit national number with a three-character prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, grouped 1-3-4: 12345678 prints
                        // as "1 234 5678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:# ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix; the prefix group is
                            // followed by the 1-3-4 national grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### # ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### # ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Botswana || countryCode == CountryCodes.BurkinaFas
                    || countryCode == CountryCodes.BosniaAndHerzegovina || countryCode == CountryCodes.Chad)
                {
                    //Bosnia and Herzegovina http://www.dialcodes.org/Bosnia%20and%20Herzegovina/BA
                    //Worldwide Format: 387 /Â account is 2 or 3
                    //Africa Format: ______|__ ______
                    //International Format: 387|__ ___ ___
                    //Local Format: 387|__ ___ ___

                    //Botswana http://www.dialcodes.org/Botswana/BW
                    //Worldwide Format: 267 |Â 71 123 4567
                    //Africa Format: ______|__ ______
                    //International Format: 267|___ ___
                    //Local Format:267|___ ___

                    //Burkina Faso http://www.dialcodes.org/Burkina%20Faso/BF
                    //Worldwide Format:226 |Â 12 34 56 78
                    //Africa Format:______| __ ______
                    //International Format:226|__ __ __
                    //Local Format:226|__ __ __

                    //Chad http://www.dialcodes.org/Chad/TD
                    //Worldwide Format: 235 |Â 12 34 56 78
                    //Africa Format: ______|__ ______
                    //International Format: 235|__ __ __
                    //Local Format: 235|__ __ __

                    var countryCodeStr = ((int)CountryCodes.BosniaAndHerzegovina).ToString();
                    // Default is the BosniaAndHerzegovina member's value, replaced for Botswana,
                    // BurkinaFas or Chad; all four share lengths that assume a three-character
                    // prefix.
                    if (countryCode == CountryCodes.Botswana)
                    {
                        countryCodeStr = ((int)CountryCodes.Botswana).ToString();
                    }
                    else if (countryCode == CountryCodes.BurkinaFas)
                    {
                        countryCodeStr = ((int)CountryCodes.BurkinaFas).ToString();
                    }
                    else if (countryCode == CountryCodes.Chad)
                    {
                        countryCodeStr = ((int)CountryCodes.Chad).ToString();
                    }
                    // Lengths fit an eight-digit national number: 8, 11 and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, as four pairs: 12345678 prints
                        // as "12 34 56 78".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix, then the four pairs
                            // follow.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, eight digits in pairs.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Brazil)
                {
                    //Brazil http://www.dialcodes.org/Brazil/BR
                    //Worldwide Format: 55 |Â account is variable form 6 to 10
                    //Africa Format: ______|__ ______
                    //International Format: 55|__ ___ ___/55|(0__) ___ ____
                    //Local Format: 55|(0__) ___ ____

                    var countryCodeStr = ((int)CountryCodes.Brazil).ToString();
                    // The lengths here fit an eight-digit national number and a two-character
                    // prefix. Eleven characters covers two different shapes, so that case checks
                    // both.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, split 4-4 by a dash: 12345678
                        // prints as "1234-5678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:####-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            {
                                // Ten characters must start with the prefix, which is printed in
                                // brackets: digits 1234567890 would print as "(12) 3456-7890".
                                if (mobileNumber.StartsWith(countryCodeStr))
                                {
                                    double phoneNumber = Convert.ToDouble(mobileNumber);
                                    mobileNumber = String.Format("{0:(##) ####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                            }
                            break;
                        case 11:
                            {
                                // First eleven-character shape: a 0 before the prefix. The parse
                                // drops that 0, and the zero place inside the bracket writes it
                                // back, so the output begins "(0" followed by the prefix digits.
                                if (mobileNumber.StartsWith("0" + countryCodeStr))
                                {
                                    double phoneNumber = Convert.ToDouble(mobileNumber);
                                    mobileNumber = String.Format("{0:(0##) ####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                                else if (mobileNumber.StartsWith("+" + countryCodeStr))
                                {
                                    // Second eleven-character shape: plus, prefix, eight digits.
                                    // It is reached only when the 0 form did not match, and the
                                    // plus is written before the bracket.
                                    double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                    mobileNumber = String.Format("{0:+(##) ####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Cameroon)
                {
                    //Cameroon http://www.dialcodes.org/Cameroon/CM
                    //Worldwide Format: 237 |Â account is fixed at 7
                    //Africa Format: ______|__ ______
                    //International Format: 237|________
                    //Local Format: 237|________

                    var countryCodeStr = ((int)CountryCodes.Cameroon).ToString();
                    // Lengths fit an eight-digit national number with a three-character prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no grouping; the text comes back unchanged unless
                        // it began with zeros, which the # places drop.
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix, split once: prefix,
                            // space, the eight national digits.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Chile)
                {
                    //Chile http://www.dialcodes.org/Chile/CL
                    //Worldwide Format: 56 |Â account is fixed at to 8
                    //Africa Format: ______|__ ______
                    //International Format: 56|_ ____ ____
                    //Local Format: 56|_ ____ ____
                    var countryCodeStr = ((int)CountryCodes.Chile).ToString();
                    // Lengths fit a nine-digit national number with a two-character prefix: 9, 11
                    // and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine bare digits with no prefix check, grouped 1-4-4: 123456789 prints
                        // as "1 2345 6789".
                        case 9:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:# #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix; the two-character
                            // prefix group precedes the 1-4-4 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## # #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## # #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.China)
                {
                    //China http://www.dialcodes.org/China/CN
                    //Worldwide Format: 86 |Â account is fixed at to 11
                    //Africa Format: ______|__ ______
                    //International Format: 86|___ ____ ____
                    //Local Format: 86|___ ____ ____ 7890
                    var countryCodeStr = ((int)CountryCodes.China).ToString();
                    // Lengths fit an eleven-digit national number with a two-character prefix: 11,
                    // 13 and 14.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eleven bare digits with no prefix check, grouped 3-4-4: 12345678901
                        // prints as "123 4567 8901".
                        case 11:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters must start with the prefix, then the 3-4-4
                            // grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 14:
                            // Fourteen characters: plus, prefix, eleven digits; the parsed value
                            // has thirteen digits, still exact in a double.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Congo)
                {
                    //Congo http://www.dialcodes.org/Congo/CG
                    //Worldwide Format: 242|Â account is fixed at to 9
                    //Africa Format:______|__ ______
                    //International Format:242|_ ___ ____
                    //Local Format:242|_ ___ ____
                    var countryCodeStr = ((int)CountryCodes.Congo).ToString();
                    // Every case in this branch requires a 0 as the first national digit.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine characters must start with 0, and the zero place keeps it:
                        // 061234567 parses to 61234567 and prints as "06 123 4567".
                        case 9:
                            if (mobileNumber.StartsWith("0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0# ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must be the three-character prefix followed by 0.
                            // Here the 0 is an inner digit, so it survives the parse without
                            // needing a zero place.
                            if (mobileNumber.StartsWith(countryCodeStr + "0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, 0, then eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr + "0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.CookIslands)
                {
                    //Cook Islands http://www.dialcodes.org/Cook%20Islands/CK
                    //Worldwide Format: 682 |Â account is 5 or 6.
                    //Africa Format: ______|__ ______
                    //International:682 |__ ___/682 |__ ___
                    //Local:682 |__ ___/682 |__ ___
                    var countryCodeStr = ((int)CountryCodes.CookIslands).ToString();
                    // Lengths fit a five-digit national number with a three-character prefix: 5, 8
                    // and 9.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Five bare digits with no prefix check, grouped 2-3: 12345 prints as "12
                        // 345".
                        case 5:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 8:
                            // Eight characters must start with the prefix, printed as prefix then
                            // the 2-3 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 9:
                            // Nine characters: plus, prefix, five digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.CostaRica)
                {
                    //Costa Rica http://www.dialcodes.org/Costa%20Rica/CR
                    //Worldwide Format: 506 |Â account is 8 only.
                    //Africa Format: ______|__ ______
                    //International Format: 506|_ ____ ____/506|________ 
                    //Local Format: 506|__ ____ ____
                    var countryCodeStr = ((int)CountryCodes.CostaRica).ToString();
                    // Every case here requires 8 as the first national digit.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 8:
                            {
                                // Eight characters must start with 8, printed 4-4 with a dash:
                                // 81234567 prints as "8123-4567".
                                if (mobileNumber.StartsWith("8"))
                                {
                                    double phoneNumber = Convert.ToDouble(mobileNumber);
                                    mobileNumber = String.Format("{0:####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                            }
                            break;
                        case 11:
                            {
                                // Eleven characters must be the prefix followed by 8. The pattern
                                // has only ten digit places, so the extra leading digit joins the
                                // first group: the output is three digits, a space, four digits, a
                                // dash and four digits.
                                if (mobileNumber.StartsWith(countryCodeStr + "8"))
                                {
                                    double phoneNumber = Convert.ToDouble(mobileNumber);
                                    mobileNumber = String.Format("{0:## ####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                            }
                            break;
                        case 12:
                            {
                                // Twelve characters: plus, prefix, 8, then seven digits. The same
                                // ten-place pattern gives plus, three digits, space, four, dash,
                                // four.
                                if (mobileNumber.StartsWith("+" + countryCodeStr + "8"))
                                {
                                    double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                    mobileNumber = String.Format("{0:+## ####-####}", phoneNumber);
                                    result = ErrorCodes.ValidNumber;
                                }
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Cuba)
                {
                    //Cuba http://www.dialcodes.org/Cuba/CU
                    //Worldwide Format: 53 |Â account is variable upto 9
                    //Africa Format: ______|__ ______
                    //International Format: 53|_ ___ ____
                    //Local Format: 53|__ ___ ____
                    var countryCodeStr = ((int)CountryCodes.Cuba).ToString();
                    // Lengths fit an eight-digit national number with a two-character prefix: 8,
                    // 10 and 11.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, grouped 1-3-4: 12345678 prints
                        // as "1 234 5678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:# ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            // Ten characters must start with the prefix; the two-character prefix
                            // leads the 1-3-4 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## # ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters: plus, prefix, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## # ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.CzechRepublic)
                {
                    //Czech Republic http://www.dialcodes.org/Czech%20Republic/CZ
                    //Worldwide Format: 420 |Â account is fixed at 9
                    //Africa Format: ______|__ ______
                    //International Format: 420|___ ___ ___
                    //Local Format: 420|___ ___ ___
                    var countryCodeStr = ((int)CountryCodes.CzechRepublic).ToString();
                    // Lengths fit a nine-digit national number with a three-character prefix: 9,
                    // 12 and 13.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine bare digits with no prefix check, in threes: 123456789 prints as
                        // "123 456 789".
                        case 9:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must start with the prefix; the output is four
                            // groups of three, the first being the prefix.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+### ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.France)
                {
                    //France http://www.dialcodes.org/France/FR
                    //Worldwide Format: 33 |Â account is fixed at 8
                    //Africa Format: ______|__ ______
                    //International Format: 33|_ __ __ __ __
                    //Local Format: 33|_ __ __ __ __
                    var countryCodeStr = ((int)CountryCodes.France).ToString();
                    // The national form carries a leading 0 that only the bare case keeps. The
                    // prefixed forms expect the nine digits that follow it.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten characters must start with 0, and the pattern's zero place restores
                        // it after parsing: 0612345678 prints as "06 12 34 56 78".
                        case 10:
                            if (mobileNumber.StartsWith("0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0# ## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix, followed by the nine
                            // digits without the 0, grouped prefix, 1, then four pairs.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## # ## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## # ## ## ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Germany)
                {
                    //Germany http://www.dialcodes.org/Germany/DE
                    //Worldwide Format: 49 |Â account is 12
                    //Africa Format49 |Â 342 9876 5432/49 |Â 179 4132 9876
                    //International Format:49|____ ______
                    //Local Format:49|____ ______
                    var countryCodeStr = ((int)CountryCodes.Germany).ToString();
                    // The bare case expects a leading 0, while the prefixed cases expect the ten
                    // digits after it.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eleven characters must start with 0, grouped 5-6 with the zero kept by
                        // the zero place: 01712345678 prints as "01712 345678".
                        case 11:
                            if (mobileNumber.StartsWith("0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0#### ######}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must start with the two-character prefix, then ten
                            // digits grouped 4-6.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## #### ######}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, ten digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## #### ######}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Honduras)
                {
                    //Honduras http://www.dialcodes.org/Honduras/HN
                    //Worldwide Format: 504 |Â account is 8 digits
                    //Africa Format: ______|__ ______
                    //International Format: 504|__ ____ ____
                    //Local Format: 504|__ ____ ____
                    var countryCodeStr = ((int)CountryCodes.Honduras).ToString();
                    // Lengths fit an eight-digit national number with a three-character prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, split 4-4 by a dash.
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:####-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        // Eleven digits are accepted here with no prefix check at all, unlike the
                        // eleven-character cases of most other branches. The pattern has ten digit
                        // places, so the extra digit joins the first group: 12345678901 prints as
                        // "123 4567-8901".
                        case 11:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ####-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must be plus and prefix; the same ten-place
                            // pattern puts three digits after the plus.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ####-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.India)
                {
                    //India http://www.dialcodes.org/India/IN
                    //Worldwide Format: 91 |Â account is 10 digits. If it is 6 digits then mobile will start with 7,8 or 9
                    //Africa Format: ______|__ ______ ___
                    //International Format: 91|11 ____ ____/91|___ __ ____ ____/91|_____ _____
                    //International Format: 91|11 ____ ____/91|___ __ ____ ____/91|_____ _____
                    //Local Format: 91|11 ____ ____/91|___ __ ____ ____/91|_____ _____
                    var countryCodeStr = ((int)CountryCodes.India).ToString();
                    // Four lengths are handled: bare, bare with a leading 0, with prefix, and with
                    // plus and prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten bare digits with no prefix check, split 5-5 by a dash: 9876543210
                        // prints as "98765-43210".
                        case 10:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:#####-#####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with 0, and the zero place restores it:
                            // 09876543210 prints as "098765-43210".
                            if (mobileNumber.StartsWith("0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0#####-#####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must start with the two-character prefix, printed
                            // as prefix-five-five.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:##-#####-#####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Reassigning the local variable to include the plus only affects this
                            // case. The switch ends right after it, and each call gets a fresh
                            // countryCodeStr.
                            countryCodeStr = "+" + countryCodeStr;
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                // The plus is stripped for parsing and restored by the pattern,
                                // giving plus, prefix, dash and the two five-digit blocks.
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+##-#####-#####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Italy)
                {
                    //Italy http://www.dialcodes.org/Italy/IT
                    //Worldwide Format: 39 |Â account is 10
                    //Africa Format: ______|__ ______
                    //International Format: 39|_ __ ____/39|_ ______ /__| ______
                    //Local Format: 39|_ __ ___ ___/39|_ ______ /__| ______
                    var countryCodeStr = ((int)CountryCodes.Italy).ToString();
                    // Every case in this branch requires 3 as the first national digit.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 10:
                            // Ten characters must start with 3, grouped 3-3-4: 3123456789 prints
                            // as "312 345 6789".
                            if (mobileNumber.StartsWith("3"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters must be the two-character prefix followed by 3,
                            // then the 3-3-4 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr + "3"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 13:
                            // Thirteen characters: plus, prefix, 3, then nine more digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr + "3"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Netherlands)
                {
                    //Netherlands http://www.dialcodes.org/Netherlands/NL
                    //Worldwide Format: 31 |Â account is 7 and 8
                    //Africa Format: ______|__ ______
                    //International Format: 31|6 ____ ____/31|__ ___ ____
                    //Local Format: 06|__ ___ __ __/31|6 ____ ____
                    var countryCodeStr = ((int)CountryCodes.Netherlands).ToString();
                    // Every case requires 6 as the first digit after the 0 or the prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 10:
                            // Ten characters must start with "06". The zero place restores the 0,
                            // and the dash follows the 6: 0612345678 prints as "06-12345678".
                            if (mobileNumber.StartsWith("06"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0#-########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must be the two-character prefix and 6, printed as
                            // prefix, 6, then eight digits.
                            if (mobileNumber.StartsWith(countryCodeStr + "6"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## # ########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, 6, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr + "6"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## # ########}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Norway)
                {
                    //Norway http://www.dialcodes.org/Norway/NO
                    //Worldwide Format: 47 |Â account is 8
                    //Africa Format: ______|__ ______
                    //International Format: 47|___ __ ___
                    //Local Format: 47|___ __ ___
                    var countryCodeStr = ((int)CountryCodes.Norway).ToString();
                    // Lengths fit an eight-digit national number with a two-character prefix: 8,
                    // 10 and 11.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Eight bare digits with no prefix check, grouped 3-2-3: 12345678 prints
                        // as "123 45 678".
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            // Ten characters must start with the prefix, then the 3-2-3 grouping.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters: plus, prefix, eight digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ## ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Peru)
                {
                    //Peru http://www.dialcodes.org/Peru/PE
                    //Worldwide Format: 51 |Â account is 9
                    //Africa Format: ______|__ ______
                    //International Format: 51|9__ ___ ____/__|___ ____
                    //Local Format: 51|9__ ___ ____/__|___ ____
                    var countryCodeStr = ((int)CountryCodes.Peru).ToString();
                    // Every case requires 9 as the first national digit only in the bare form; the
                    // prefixed forms check just the prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 9:
                            // Nine characters must start with 9, in threes: 912345678 prints as
                            // "912 345 678".
                            if (mobileNumber.StartsWith("9"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the two-character prefix, followed
                            // by nine digits in threes.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Russia)
                {
                    //Russia http://www.dialcodes.org/Russian%20Federation/RU
                    //Worldwide Format: 7 |Â account is 10
                    //Africa Format: ______|__ ______
                    //International Format: 7|___ ____ ___/__|__ ____ ____/RU|8__ ___ ___
                    //Local Format: 7|___ ____ ___/__|__ ____ ____/RU|8__ ___ ___
                    var countryCodeStr = ((int)CountryCodes.Russia).ToString();
                    // Lengths fit a ten-digit national number with a one-character prefix: 10, 11
                    // and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten bare digits with no prefix check, as area code in brackets and a
                        // 3-2-2 tail: 9123456789 prints as "(912) 345-67-89".
                        case 10:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:(###) ###-##-##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the one-character prefix, so any
                            // eleven-digit number beginning with that digit passes. The layout
                            // differs from the bare case: 19123456789 would print as
                            // "1(912)345-6789".
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:#(###)###-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, ten digits, in the same bracketed
                            // layout as the eleven-character case.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+#(###)###-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Singapore || countryCode == CountryCodes.Denmark)
                {
                    //Singapore http://www.dialcodes.org/Singapore/SG
                    //Worldwide Format: 65 |Â account is variable upto 8 start with 9, 6, 8
                    //Africa Format: ______|__ ______
                    //International Format: 65|___ ____
                    //Local Format: 65|___ ____

                    //Denmark http://www.dialcodes.org/Denmark/DK
                    //Worldwide Format: 45 |Â account is 8
                    //Africa Format: ______|__ ______
                    //International Format: 45|__ __ __ __
                    //Local Format: 45|__ __ __ __

                    var countryCodeStr = ((int)CountryCodes.Denmark).ToString();
                    // Default is the Denmark member's value, replaced for Singapore; both share
                    // lengths that assume a two-character prefix.
                    if (countryCode == CountryCodes.Singapore)
                    {
                        countryCodeStr = ((int)CountryCodes.Singapore).ToString();
                    }
                    // Lengths fit an eight-digit national number: 8, 10 and 11.
                    var length = mobileNumber.Length;

                    switch (length)
                    {
                        // Eight bare digits with no prefix check, in two blocks of four.
                        case 8:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:#### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 10:
                            // Ten characters must start with the prefix, which is printed in
                            // brackets: digits 1234567890 would print as "(12) 3456 7890".
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:(##) #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters: plus, prefix, eight digits; the plus goes before
                            // the bracket.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+(##) #### ####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Spain || countryCode == CountryCodes.Belgium)
                {
                    //Spain http://www.dialcodes.org/Spain/ES
                    //Worldwide Format: 34 |
                    //Africa Format: ______|__ ______
                    //International Format: 34|___ ___ ___/32|__ ___ ___ ___
                    //Local Format: 34|___ ___ ___/34|__ ___ ___ ___

                    //Belgium http://www.dialcodes.org/Belgium/BE
                    //Worldwide Format: 32 |Â account is 9 or 11
                    //Africa Format:______|__ ____ ____ ____
                    //International Format:32|___ ___ ___/32|__ ___ ___ ___
                    //Local Format:34|___ ___ ___/34|__ ___ ___ ___

                    var countryCodeStr = ((int)CountryCodes.Spain).ToString();
                    // Default is the Spain member's value, replaced for Belgium; the shared
                    // lengths assume a two-character prefix.
                    if (countryCode == CountryCodes.Belgium)
                    {
                        countryCodeStr = ((int)CountryCodes.Belgium).ToString();
                    }

                    // Lengths fit a nine-digit national number: 9, 11 and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Nine bare digits with no prefix check, in threes.
                        case 9:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the prefix, then three groups of
                            // three.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ### ### ###}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.Switzerland)
                {
                    //Switzerland http://www.dialcodes.org/Switzerland/CH
                    //Worldwide Format: 41 |Â account is 10
                    //Africa Format: ______|__ ______
                    //International Format: 41|__ ___ __ __
                    //Local Format: 41|__ ___ __ __
                    var countryCodeStr = ((int)CountryCodes.Switzerland).ToString();
                    // The bare case expects a leading 0, while the prefixed cases expect the nine
                    // digits after it.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 10:
                            // Ten characters must start with 0, restored by the zero place:
                            // 0791234567 prints as "079 123 45 67".
                            if (mobileNumber.StartsWith("0"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0## ### ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the two-character prefix, followed
                            // by nine digits grouped 2-3-2-2.
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## ## ### ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, nine digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## ## ### ## ##}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.UnitedKingdom)
                {
                    //United Kingdom http://www.dialcodes.org/United%20Kingdom/UK
                    //Worldwide Format: 44 |Â account varies from 8 to 13 digits
                    //Africa Format: _____|__ _____/44 |0__ _____
                    //International Format: 44|7__ ____ ____
                    //Local Format: 44|07__ ____ ___
                    var countryCodeStr = ((int)CountryCodes.UnitedKingdom).ToString();
                    // Every case requires 7 as the first national digit, after either the 0 or the
                    // prefix.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        case 10:
                            // Ten characters must start with "07", with the zero restored by the
                            // zero place: 0712345678 prints as "07123 45678".
                            if (mobileNumber.StartsWith("07"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:0#### #####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must be the two-character prefix and 7, then
                            // grouped 2-4-5 with the prefix first.
                            if (mobileNumber.StartsWith(countryCodeStr + "7"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:## #### #####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, 7, eight more digits.
                            if (mobileNumber.StartsWith("+" + countryCodeStr + "7"))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+## #### #####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }

                else if (countryCode == CountryCodes.AmericanSamoa)
                {
                    //American Samoa http://www.dialcodes.org/AmericanSamoa/AS
                    //Worldwide Format: 1 |Â account is fixed all time 2 groups (3 digits to each group) plus 4 digits num
                    //Africa Format: ______|__ ______
                    //International Format1|(___) ___ - ____ new
                    //International Format1|# ___ ___ - ____
                    //Local Format1|(___) ___ - ____
                    var countryCodeStr = ((int)CountryCodes.AmericanSamoa).ToString();
                    // Lengths fit a ten-digit national number with a one-character prefix: 10, 11
                    // and 12.
                    var length = mobileNumber.Length;
                    switch (length)
                    {
                        // Ten bare digits with no prefix check, as "(###) ###-####": 1234567890
                        // prints as "(123) 456-7890".
                        case 10:
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:(###) ###-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 11:
                            // Eleven characters must start with the one-character prefix and are
                            // fully dashed: digits 11234567890 would print as "1-123-456-7890".
                            if (mobileNumber.StartsWith(countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber);
                                mobileNumber = String.Format("{0:#-###-###-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                        case 12:
                            // Twelve characters: plus, prefix, ten digits, dashed the same way
                            // after the restored plus.
                            if (mobileNumber.StartsWith("+" + countryCodeStr))
                            {
                                double phoneNumber = Convert.ToDouble(mobileNumber.Substring(1));
                                mobileNumber = String.Format("{0:+#-###-###-####}", phoneNumber);
                                result = ErrorCodes.ValidNumber;
                            }
                            break;
                    }
                }
            }
            catch
            {
                // No need to handle it as not important to handle it
                // or we will have control flow issue.
            }
            // Return message to let us know we do not stop till we have a valid number
            return result;
        }
    }
}

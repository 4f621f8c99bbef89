/*
 * Formats a phone number for display using the home country taken from a provider profile.
 * UpdatePhoneNumber and UpdateProviderProfile each store one input and then call UpdateProperties,
 * which rebuilds Text from both stored values, so the two updates can arrive in any order and each
 * reformats the number with the latest other value. The country comes from ConvertCountryCodes,
 * which turns the profile's Country string into a CountryCodes value, falling back to
 * CountryCodes.Unknown for a null profile or any name it does not list.
 */
using System;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class PhoneNumberLabelViewModel : LabelViewModel, IControlPhoneNumber, IControlProviderProfile
    {
        /// <summary>
        /// Home country handed to PhoneNumber.Format; it keeps the enum's default value until
        /// UpdateProviderProfile runs, then holds either a matched country or CountryCodes.Unknown.
        /// </summary>
        private CountryCodes _homeCountry;
        /// <summary>
        /// Never null: it starts empty and UpdatePhoneNumber replaces null with empty, so the
        /// stored number is either empty or trimmed text.
        /// </summary>
        private string _phoneNumber = string.Empty;

        public PhoneNumberLabelViewModel()
        {
            // Runs once so Text is set to empty before any update arrives.
            this.UpdateProperties();
        }

        public void UpdatePhoneNumber(string phoneNumber)
        {
            // Null and empty both collapse to string.Empty. Whitespace passes this test but is
            // trimmed next, so an input of three spaces also ends up empty and the label shows
            // nothing.
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                // Trimming removes surrounding spaces only; " 555 123 " becomes "555 123" and goes
                // to the formatter with its inner space.
                _phoneNumber = phoneNumber.Trim();
            }
            else
            {
                _phoneNumber = string.Empty;
            }
            // Reformats immediately, using whatever home country was stored last.
            this.UpdateProperties();
        }

        public void UpdateProviderProfile(ProviderProfile providerProfile)
        {
            // A null profile resets the country to CountryCodes.Unknown instead of keeping the
            // previous one, so an earlier profile does not keep affecting formatting.
            if (providerProfile != null)
            {
                _homeCountry = this.ConvertCountryCodes(providerProfile.Country);
            }
            else
            {
                _homeCountry = CountryCodes.Unknown;
            }
            // Refreshes Text so an already stored number is reformatted for the new home country.
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Only a non-empty number reaches the formatter; otherwise Text is cleared.
            if (!string.IsNullOrEmpty(_phoneNumber))
            {
                // The home country is passed as the first country argument and
                // CountryCodes.Unknown as the second, so only the profile's country varies between
                // calls.
                Text = PhoneNumber.Format(_homeCountry, CountryCodes.Unknown, _phoneNumber);
            }
            else
            {
                Text = string.Empty;
            }
        }

        /// <summary>
        /// Maps a profile country name to a CountryCodes value by exact, case-sensitive string
        /// comparison, so spelling and capitalisation must match the cases literally: "Germany"
        /// gives CountryCodes.Germany, while "germany" or "Federal Republic of Germany" fall to the
        /// default and return CountryCodes.Unknown. A null name also matches no case and returns
        /// Unknown.
        /// </summary>
        private CountryCodes ConvertCountryCodes(string countryName)
        {
            var result = CountryCodes.Unknown;

            // The case labels mix naming styles, some joined words such as "AmericanSamoa", some
            // with spaces such as "Costa Rica" and some upper case such as "UNITED STATES", so a
            // new entry must use exactly the form the profile supplies to match.
            switch (countryName)
            {
                case "Afghanistan":
                    result = CountryCodes.Afghanistan;
                    break;
                case "Albania":
                    result = CountryCodes.Albania;
                    break;
                case "Algeria":
                    result = CountryCodes.Algeria;
                    break;
                case "AmericanSamoa":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Andorra":
                    result = CountryCodes.Andorra;
                    break;
                case "Angola":
                    result = CountryCodes.Angola;
                    break;
                case "Anguilla":
                    // Anguilla and a number of later names, including "Bahamas", "Canada",
                    // "Jamaica", "Nanp" and "UNITED STATES", all return CountryCodes.AmericanSamoa
                    // rather than an enum value of their own, so the formatter receives the same
                    // country for each of them.
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "AntiguaAndBarbuda":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Armenia":
                    result = CountryCodes.Armenia;
                    break;
                case "Aruba":
                    result = CountryCodes.Aruba;
                    break;
                case "AscensionIsland":
                    result = CountryCodes.AscensionIsland;
                    break;
                case "Australia":
                    result = CountryCodes.Australia;
                    break;
                case "Austria":
                    result = CountryCodes.Austria;
                    break;
                case "Azerbaijan":
                    result = CountryCodes.Azerbaijan;
                    break;
                case "Bahamas":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Bahrain":
                    result = CountryCodes.Bahrain;
                    break;
                case "Bangladesh":
                    result = CountryCodes.Bangladesh;
                    break;
                case "Barbados":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Belarus":
                    result = CountryCodes.Belarus;
                    break;
                case "Belgium":
                    result = CountryCodes.Belgium;
                    break;
                case "Belize":
                    result = CountryCodes.Belize;
                    break;
                case "Benin":
                    result = CountryCodes.Benin;
                    break;
                case "Bermuda":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Bhutan":
                    result = CountryCodes.Bhutan;
                    break;
                case "Bolivia":
                    result = CountryCodes.Bolivia;
                    break;
                case "Bosnia and Herzegovina":
                    result = CountryCodes.BosniaAndHerzegovina;
                    break;
                case "Botswana":
                    result = CountryCodes.Botswana;
                    break;
                case "Brazil":
                    result = CountryCodes.Brazil;
                    break;
                case "BritishVirginIslands":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Brunei":
                    result = CountryCodes.Brunei;
                    break;
                case "BurkinaFas":
                    result = CountryCodes.BurkinaFas;
                    break;
                case "Burundi":
                    result = CountryCodes.Burundi;
                    break;
                case "Cambodia":
                    result = CountryCodes.Cambodia;
                    break;
                case "Cameroon":
                    result = CountryCodes.Cameroon;
                    break;
                case "Canada":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "CapeVerde":
                    result = CountryCodes.CapeVerde;
                    break;
                case "CaymanIslands":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Chad":
                    result = CountryCodes.Chad;
                    break;
                case "Chile":
                    result = CountryCodes.Chile;
                    break;
                case "China":
                    result = CountryCodes.China;
                    break;
                case "Comoros":
                    result = CountryCodes.Comoros;
                    break;
                case "Congo":
                    result = CountryCodes.Congo;
                    break;
                // This label must match the profile text exactly, including the upper-case word
                // and the comma; "Congo" alone maps to a different value.
                case "CONGO, Democratic Republic of":
                    result = CountryCodes.CongoDemocraticRepublic;
                    break;
                case "CookIslands":
                    result = CountryCodes.CookIslands;
                    break;
                case "Costa Rica":
                    result = CountryCodes.CostaRica;
                    break;
                // The parenthesised form is the only one accepted for Croatia; a plain "Croatia"
                // returns Unknown.
                case "CROATIA (Hrvatska)":
                    result = CountryCodes.Croatia;
                    break;
                case "Cuba":
                    result = CountryCodes.Cuba;
                    break;
                case "Cyprus":
                    result = CountryCodes.Cyprus;
                    break;
                case "Czech Republic":
                    result = CountryCodes.CzechRepublic;
                    break;
                case "Denmark":
                    result = CountryCodes.Denmark;
                    break;
                case "Dominica":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Dominican Republic":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "France":
                    result = CountryCodes.France;
                    break;
                case "Germany":
                    result = CountryCodes.Germany;
                    break;
                case "Grenada":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Guam":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Honduras":
                    result = CountryCodes.Honduras;
                    break;
                case "India":
                    result = CountryCodes.India;
                    break;
                case "Italy":
                    result = CountryCodes.Italy;
                    break;
                case "Jamaica":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Montserrat":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Nanp":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Netherlands":
                    result = CountryCodes.Netherlands;
                    break;
                case "NorthernMarianaIslands":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Norway":
                    result = CountryCodes.Norway;
                    break;
                case "Peru":
                    result = CountryCodes.Peru;
                    break;
                case "PuertoRico":
                    result = CountryCodes.AmericanSamoa;
                    break;
                // Profile text "Russian Federation" maps to CountryCodes.Russia; a plain "Russia"
                // is not listed and returns Unknown.
                case "Russian Federation":
                    result = CountryCodes.Russia;
                    break;
                case "SaintKittsAndNevis":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "SaintLucia":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "SaintVincentAndtheGrenadines":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "Singapore":
                    result = CountryCodes.Singapore;
                    break;
                case "Spain":
                    result = CountryCodes.Spain;
                    break;
                case "Switzerland":
                    result = CountryCodes.Switzerland;
                    break;
                case "TrinidadAndTobago":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "TurksAndCaicosIslands":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "United Kingdom":
                    result = CountryCodes.UnitedKingdom;
                    break;
                case "UNITED STATES":
                    result = CountryCodes.AmericanSamoa;
                    break;
                case "UsVirginIslands":
                    result = CountryCodes.AmericanSamoa;
                    break;
                // Any name not listed above leaves result at the Unknown it was initialised to.
                default:
                    break;
            }

            // Always returns a value; an unmatched name never throws.
            return result;
        }
    }
}

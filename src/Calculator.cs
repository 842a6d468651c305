/*
 * Turns a large number into a short display string, such as 1.2M in English or 1.2억 in Korean,
 * with unit suffixes chosen by the current LanguageMng language. Non-English languages group
 * digits by ten thousand and English groups them by thousand. The number is scaled down until it
 * is below one group, and the count of scalings picks the suffix. The result is cut to one decimal
 * below 10 and to a whole number otherwise.
 */
using UnityEngine;

public class Calculator : MonoBehaviour {
    /// <summary>
    /// Holds the string built by the latest ChangeNumber call.
    /// </summary>
    private string cNumber;
    private string num_1 = string.Empty, num_2 = string.Empty, num_3 = string.Empty, num_4 = string.Empty, num_5 = string.Empty, num_6 = string.Empty, num_7 = string.Empty, num_8 = string.Empty, num_9 = string.Empty, num_10 = string.Empty, num_11 = string.Empty, num_12 = string.Empty;   // initialization by string : empty
    //shorten number
    //num_1 = 만, num_2 = 억, num_3 = 조, num_4 = 경, num_5 = 해, num_6 = 자, num_7 = 양, num_8 = 구, num_9 = 간, num_10 = 정, num_11 = 재, num_12 = 극

    public string ChangeNumber(double number) {     //Shorten to more compact number
        // Counts the scalings done: 1 selects num_1, 2 selects num_2, and so on.
        int goldCount = 0;
        switch (Singleton<LanguageMng>.GetInstance.e_country)
        {
            case E_Country.한국어:
                num_1 = "만"; num_2 = "억"; num_3 = "조"; num_4 = "경"; num_5 = "해"; num_6 = "자"; num_7 = "양"; num_8 = "구"; num_9 = "간"; num_10 = "정"; num_11 = "재"; num_12 = "극";
                break;
            case E_Country.영어:
                num_1 = "K"; num_2 = "M"; num_3 = "G"; num_4 = "T"; num_5 = "P"; num_6 = "E"; num_7 = "Z"; num_8 = "Y"; num_9 = "A"; num_10 = "B"; num_11 = "C"; num_12 = "D";
                break;
            case E_Country.일본어:
                num_1 = "万";num_2 = "億";num_3 = "兆";num_4 = "京";num_5 = "垓";num_6 = "秭";num_7 = "A";num_8 = "B";num_9 = "C";num_10 = "D";num_11 = "E";num_12 = "F";
                break;
            case E_Country.중국어:
                num_1 = "万";num_2 = "亿";num_3 = "兆";num_4 = "京";num_5 = "垓";num_6 = "秭";num_7 = "A";num_8 = "B";num_9 = "C";num_10 = "D";num_11 = "E";num_12 = "F";
                break;
            case E_Country.중국어2:
                num_1 = "萬";num_2 = "億";num_3 = "兆";num_4 = "京";num_5 = "垓";num_6 = "秭";num_7 = "A";num_8 = "B";num_9 = "C";num_10 = "D";num_11 = "E";num_12 = "F";
                break;
        }
        if (Singleton<LanguageMng>.GetInstance.e_country != E_Country.영어)
        {
            // Example: 123456789 becomes 12345.6789 with count 1, then 1.23456789 with count 2, so
            // the result is built from 1.2 and num_2.
            while (number >= 10000)     //한국어下日本語中国語
            {
                number *= 0.0001;   //comfortable than division.
                goldCount++;
            }
            // Below 10, one decimal is kept by truncating, not rounding: 1.29 becomes 1.2, and
            // 12.9 becomes 12.
            if (number < 10)
            {
                number = System.Math.Truncate(number * 10);   //decimal point 1st only
                number /= 10;
            }
            else
            {
                number = System.Math.Truncate(number);  //round = delete
            }
        }

        else if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.영어)
        {
            // Example: 1234567 becomes 1234.567, then 1.234567 with count 2, giving 1.2M.
            while (number >= 1000)     //英語
            {
                number *= 0.001;   //comfortable than division.
                goldCount++;
            }
            if (number < 10)
            {
                number = System.Math.Truncate(number * 10);   //decimal point 1st only
                number /= 10;
            }
            else
            {
                number = System.Math.Truncate(number);  //round = delete
            }
        }

        switch (goldCount)
        {
            // With no suffix, the value is cast to int, so a kept decimal is dropped: 7.8 shows as
            // 7.
            case 0:
                cNumber = ((int)number).ToString("F0");
                break;
            case 1:
                cNumber = number.ToString() + num_1;
                break;
            case 2:
                cNumber = number.ToString() + num_2;
                break;
            case 3:
                cNumber = number.ToString() + num_3;
                break;
            case 4:
                cNumber = number.ToString() + num_4;
                break;
            case 5:
                cNumber = number.ToString() + num_5;
                break;
            case 6:
                cNumber = number.ToString() + num_6;
                break;
            case 7:
                cNumber = number.ToString() + num_7;
                break;
            case 8:
                cNumber = number.ToString() + num_8;
                break;
            case 9:
                cNumber = number.ToString() + num_9;
                break;
            case 10:
                cNumber = number.ToString() + num_10;
                break;
            case 11:
                cNumber = number.ToString() + num_11;
                break;
            case 12:
                cNumber = number.ToString() + num_12;
                break;

        }

        return cNumber;
    }
}

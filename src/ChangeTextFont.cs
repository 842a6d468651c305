/*
 * On Awake, when the language is Japanese or either Chinese option, gives every Text in texts the
 * Arial font from LanguageMng; other languages keep their fonts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextFont : MonoBehaviour {

    public UnityEngine.UI.Text[] texts;

    private void Awake()
    {
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            for (int i = 0; i < texts.Length; i++)  // 글자깨짐 수정 11-28. array로 text.주의사항 : 해당 component에 안 넣고 script 부분에 넣으면 null 뜸
            {
                texts[i].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            }
        }
    }
}

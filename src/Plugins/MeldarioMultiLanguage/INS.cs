using UnityEngine;

namespace MeldarioMultiLanguage
{
    public static class INS
    {
        public static LanguageCenter LanguageCenter;

        public static void Init()
        {
            LanguageCenter = new LanguageCenter(PlayerPrefs.GetString("Language", "fa"));
        }
    }
}

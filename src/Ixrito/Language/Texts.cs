/*
 * Holds menu strings, their character sizes and a per-language vertical offset in static tables
 * indexed by enum values, and serves each of them for the language held in CurrentLanguage.
 */
using UnityEngine;

namespace Ixrito.Language
{
    public class Texts : MonoBehaviour
    {
        public enum LANGUAGE
        {
            ENGLISH,
            RUSSIAN,
            SPANISH,
        }

        public enum TEXTS
        {
            SELECT_SKIN,
            SELECT_LEVEL,
            START_LEVEL_WITH_3_ZOMBIES,
            REMOVE_ADS,
            GO,
            BACK,
            SCORE_RESET,
            RESET_AT_GAME_OVER,
        }

        /// <summary>
        /// Read at every lookup, so a change affects only texts fetched afterwards;
        /// MultiLanguageText fetches its text once, at Start.
        /// </summary>
        public static LANGUAGE CurrentLanguage = LANGUAGE.ENGLISH;

        /// <summary>
        /// Rows follow the TEXTS order and columns the LANGUAGE order, so a new enum value needs a
        /// matching row or column here, or the lookup throws IndexOutOfRangeException.
        /// </summary>
        private static string[][] _strings = new string[][]
            {
                new string[]{"SKIN", "Выбрать кожу", "SELECCIONE\nLA PIEL"},
                new string[]{"SELECT LEVEL", "выберите\nуровень", "SELECCIONA\nEL NIVEL"},
                new string[]{"START LEVEL\nWITH 3 ZOMBIES", "начать\nс трех зомби", "COMENZAR CON\nTRES ZOMBIS"},
                new string[]{"REMOVE\n'GAME OVER' ADS\nFOR 12 HOURS", "удалить\nИГРА ЗАКОНЧЕНА\nрекламы в течение\nдвенадцати часов", "EVITAR LOS ANUNCIOS\n'JUEGO TERMINADO'\nDURANTE 12 HORAS"},
                new string[]{"GO!", "ИДТИ", "IR"},
                new string[]{"BACK", "НАЗАД","ESPALDA"},
                new string[]{"SCORE WILL\nBE RESET", "", ""},
                new string[]{"(UNTIL GAME OVER)", "", ""},
            };

        /// <summary>
        /// Laid out like the strings table; for example, GO in Russian reads row 4, column 1, which
        /// gives 0.06.
        /// </summary>
        private static float[][] _size = new float[][]
            {
                new float[]{0.05f, 0.04f, 0.05f},
                new float[]{0.06f, 0.038f, 0.05f},
                new float[]{0.05f, 0.05f, 0.05f},
                new float[]{0.05f, 0.035f, 0.04f},
                new float[]{0.1f, 0.06f, 0.075f},
                new float[]{0.1f, 0.06f, 0.075f},
                new float[]{0.05f, 0.038f, 0.05f},
                new float[]{0.09f, 0.09f, 0.09f},
            };


        private static float[] _offsetY = new float[]
            {
                0.0f, // English
                0.25f, // Russian
                0.0f, // Spanish
            };

        public static string Get(TEXTS text)
        {
            // Both enums are cast to their underlying ints, so SELECT_LEVEL in SPANISH reads
            // _strings[1][2].
            return _strings[(int)text][(int)CurrentLanguage];
        }

        public static float GetSize(TEXTS text)
        {
            return _size[(int)text][(int)CurrentLanguage];
        }

        public static float GetOffsetY()
        {
            return _offsetY[(int)CurrentLanguage];
        }
    }
}

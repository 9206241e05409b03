/*
 * Holds inspector-set localization settings: a default language and font, plus a GameObject linked
 * to each language. It has no methods.
 */
using System;
using System.Collections.Generic;
using Drarevio.Debug;

using UnityEngine;

namespace Drarevio.Library.Localization
{
    [Serializable]
    public class LanguageObjectLink
    {
        public LanguageType Language;
        public GameObject Object;
    }

    public class LanguageOptions : MonoBehaviour
    {
        public List<LanguageObjectLink> LanguagePrefabLinks;
        public LanguageType DefaultLanguage;
        public UIFont DefaultFont;
    }
}

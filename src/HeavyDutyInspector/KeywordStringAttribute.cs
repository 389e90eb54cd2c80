/*
 * Property attribute that loads a KeywordsConfig asset when it is constructed.
 */
using UnityEngine;

namespace HeavyDutyInspector
{
    public class KeywordStringAttribute : PropertyAttribute
    {
        public KeywordStringAttribute(string configAssetName) 
        {
            // The path is "Config/" plus the given name under a Resources folder; the as-cast
            // leaves Config null if the asset is missing or is not a KeywordsConfig.
            Config = Resources.Load("Config/" + configAssetName) as KeywordsConfig;
        }

        public KeywordsConfig Config { get; private set; }
    }
}

/*
 * Holds a vehicle's sprite, names, genders and options. Each option offers values with their own
 * names, descriptions and leveled skills.
 */
using UnityEngine;

public class VehicleData : MonoBehaviour
{
    public Sprite sprite;
    public string[] names;
    public Gender[] genders;

    [System.Serializable]
    public struct VehicleSkill
    {
        /// <summary>
        /// The field is named skill but holds an AbilityData.
        /// </summary>
        public AbilityData skill;
        public string level;
    }

    [System.Serializable]
    public struct VehicleOptionValue
    {
        public string[] names;
        [TextArea(6,6)]
        public string[] descriptions;
        public VehicleSkill[] skills;
    }

    [System.Serializable]
    public struct VehicleOption
    {
        public Sprite sprite;
        public string[] names;
        public VehicleOptionValue[] values;
    }

    public VehicleOption[] options;
}

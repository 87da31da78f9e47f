/*
 * Subclass of SaveDataManager with no members of its own.
 */
using UnityEngine;
using Garvevik;

public class SlimeSaveDataManager : SaveDataManager {

}

/// <summary>
/// Chooses between opening a list of doors and opening a door group.
/// </summary>
public enum DoorSwitchType { OpenListOfDoors, OpenGroupOfDoors }

/// <summary>
/// Game rooms by number. The values match SceneTask.Rooms and lastRoomLoaded: bath 1, kitchen 2,
/// playground 3, living room (bedroom) 4.
/// </summary>
public enum RoomID
{
    RI_BATHROOM = 1,
    RI_KITCHEN = 2,
    RI_PLAYGROUND = 3,
    RI_LIVINGROOM = 4
}

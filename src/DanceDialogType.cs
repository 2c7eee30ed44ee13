/// <summary>Which judge's line a talk dialog shows; its close is reported with it.</summary>
public enum DanceDialogType
{
    DanceDialog_DanceVideo,
    DanceDialog_DanceResult,
}

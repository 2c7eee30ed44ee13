namespace Game
{
    /// <summary>A story dialog: the speaker's head, its texts (shown one per tap) and its options.</summary>
    public class CocoStoryDialogDataModel
    {
        public string head;
        public string[] texts;
        public bool isLeft;
        public bool buttonEnable = true;
        public bool tipEnable;
        public bool hasMask;
        public bool backEvent;
        public bool autoClose;
        /// <summary>Above zero, the dialog also closes by itself after this many seconds.</summary>
        public float autoCloseTime;
    }

    /// <summary>The dialog layouts: the speaker on the left or on the right.</summary>
    public static class CocoStoryDialogDB
    {
        public static CocoStoryDialogDataModel GeneralLeft(string head, string[] texts)
        {
            return new CocoStoryDialogDataModel { head = head, texts = texts, isLeft = true };
        }

        public static CocoStoryDialogDataModel GeneralRight(string head, string[] texts)
        {
            return new CocoStoryDialogDataModel { head = head, texts = texts };
        }
    }
}

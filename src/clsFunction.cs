using System.Data;

/// <summary>
/// This class holds the functions that the LIMS pages share
/// </summary>
public class clsFunction
{
    AccessDB dbobj = new AccessDB();

    public enum eActionCategory
    {
        ChangingItemStatus = 1
    }

    public enum eActionComment
    {
        ReleasedandPrinted = 1
    }

    /// <summary>
    /// This function is used to write an audit record
    /// </summary>
    public void Insert_AuditData(int userId, string date, int actionCategory, int itemId, string itemRef, int actionComment, string actionCommentText)
    {
        dbobj.dbManager.Open();
        // There are seven slots, indexes 0 to 6, one for each placeholder in the insert below.
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@UserID", userId);
        // The date is stored as the caller's string. The print test reads it back in MM/dd/yy
        // HH:mm form.
        dbobj.dbManager.AddParameters(1, "@ActionDate", date);
        dbobj.dbManager.AddParameters(2, "@ActionCategory", actionCategory);
        dbobj.dbManager.AddParameters(3, "@ItemID", itemId);
        dbobj.dbManager.AddParameters(4, "@ItemRef", itemRef);
        dbobj.dbManager.AddParameters(5, "@ActionComment", actionComment);
        dbobj.dbManager.AddParameters(6, "@ActionCommentText", actionCommentText);
        dbobj.dbManager.ExecuteNonQuery(CommandType.Text, "insert into tbAuditData (UserID, ActionDate, ActionCategory, ItemID, ItemRef, ActionComment, ActionCommentText) values (@UserID, @ActionDate, @ActionCategory, @ItemID, @ItemRef, @ActionComment, @ActionCommentText)");
        dbobj.dbManager.Close();
        // Dispose drops the connection, so the next call's Open makes a new one.
        dbobj.dbManager.Dispose();
    }
}

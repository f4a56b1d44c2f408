using System;
using System.Collections.Generic;

/// <summary>
/// One inbox entry (a life, a gift pack, a key request ...). Serializable because the old binary
/// save (savedData.gd) holds a List of these.
/// </summary>
[Serializable]
public class Message
{
    public string messageType;
    public string messageSender;
    public string messageDay;
    public string messageDescription;

    public Message(string messageType, string messageSender, string messageDay, string messageDescription)
    {
        this.messageType = messageType;
        this.messageSender = messageSender;
        this.messageDay = messageDay;
        this.messageDescription = messageDescription;
    }

    /// <summary>
    /// The keys match the ones SaveLoadData.GetMessagesFromJSON reads back.
    /// </summary>
    public Dictionary<string, string> ConvertMessageToDict()
    {
        return new Dictionary<string, string>()
        {
            { "messageType", messageType },
            { "messageSender", messageSender },
            { "messageDay", messageDay },
            { "messageDescription", messageDescription }
        };
    }

    /// <summary>
    /// Two messages are the same when all four fields match, so a life already in the inbox from
    /// the same friend is not added again, and List.Remove finds a copy read back from a save.
    /// </summary>
    public override bool Equals(object obj)
    {
        Message other = obj as Message;
        if (other == null)
            return false;
        return messageType == other.messageType && messageSender == other.messageSender
            && messageDay == other.messageDay && messageDescription == other.messageDescription;
    }

    public override int GetHashCode()
    {
        return (messageType + "|" + messageSender + "|" + messageDay + "|" + messageDescription).GetHashCode();
    }
}

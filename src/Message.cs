/*
 * Groups nested message types: BaseMessage.send serializes the instance with JsonUtility, and
 * PieceAdded holds a piece id, row and column.
 */
using System;
using UnityEngine;

public class Message
{
    public Message ()
    {
    }

    public class BaseMessage
    {
        public BaseMessage ()
        {
        }
        
        public void send ()
        {
            string json = JsonUtility.ToJson (this);
        }
    }

    [Serializable]
    public class PieceAdded
    {
        int pieceID;
        int row;
        int col;
    }
}

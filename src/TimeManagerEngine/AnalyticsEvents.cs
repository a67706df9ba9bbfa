/*
 * Supplies fixed analytics event names as read-only properties; several end in ": " so that a
 * value can follow them.
 */
using UnityEngine;


namespace TimeManagerEngine
{
  public class AnalyticsEvents
  {
    static public string m_StartGame
    {
      get
      {
        return "Start Game";
      }
    }

    static public string m_LevelStars
    {
      get
      {
        return "Level - Stars: ";
      }
    }

    static public string m_RestartLevel
    {
      get
      {
        return "Restart Level: ";
      }
    }

    static public string m_PlayingOnLevel
    {
      get
      {
        return "Playing On Level: ";
      }
    }

    static public string m_ZoomUsed
    {
      get
      {
        return "Zoom Used";
      }
    }

    public static void SendEvent(string _eventName)
    {
    }
  }
}

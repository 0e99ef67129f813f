/*
 * Forwards 2D trigger enter and exit events for colliders with chosen tags to parent objects as
 * WatcherEnter and WatcherExit messages. Each message carries a key, so one parent can tell
 * several watcher children apart.
 */
using UnityEngine;

/**
 * It really is rubbish that in 2016 this functionality is still not included
 * in unity. Baffled, flabbergasted and angered.
 */
public class CollisionWatcher : MonoBehaviour
{
  public string watcherKey = string.Empty;
  public string[] targetTags = new [] { "Player" };

  void Start() {
    // An empty key falls back to the object's name.
    if (watcherKey.Length == 0) {
      watcherKey = gameObject.name;
    }
  }

  bool WatchesTagOfCollider(Collider2D obj) {
    foreach (var tag in targetTags) {
      if (obj.tag == tag) return true;
    }

    return false;
  }

  void OnTriggerEnter2D(Collider2D obj) {
    if (WatchesTagOfCollider(obj)) {
      var evt = new CollisionEvent();
      evt.target = obj.gameObject;
      evt.watcherKey = watcherKey;

      // SendMessageUpwards reaches this object and its ancestors; EnemyBehavior, for one, branches
      // on the key.
      SendMessageUpwards("WatcherEnter", evt);
    }
  }

  void OnTriggerExit2D(Collider2D obj) {
    if (WatchesTagOfCollider(obj)) {
      var evt = new CollisionEvent();
      evt.target = obj.gameObject;
      evt.watcherKey = watcherKey;

      SendMessageUpwards("WatcherExit", evt);
    } 
  }
}

/*
 * Sizes a UI bar to the player's health at 32 units of width per point, so 3 points give 96, with
 * a fixed height of 25.
 */
using UnityEngine;

public class LifeVisualization : MonoBehaviour {
  Health playerHealth;
  RectTransform trans;

  public LifeVisualization() {
  }

  void Start() {
    playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
    trans = GetComponent<RectTransform>();
  }

  void Update() {
    trans.sizeDelta = new Vector2(playerHealth.health*32, 25);
  }
}

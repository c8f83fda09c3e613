/*
 * Floating combo label that lives for one second. Each frame it rises and grows by one unit per
 * second, and its alpha follows the remaining life. The text mesh is committed again only when the
 * text changes.
 */
using UnityEngine;

public class ComboParticle : MonoBehaviour
{
		public string text;
		public tk2dTextMesh textMesh;
		private float lifeTime;

		// Use this for initialization
		void Start ()
		{
				lifeTime = 1f;
		}

		// Update is called once per frame
		void Update ()
		{
				lifeTime -= Time.deltaTime;
				if (lifeTime <= 0f)
				{
						Destroy(gameObject);
						return;
				}

				textMesh.color = new Color(1f, 1f, 1f, lifeTime);
				transform.position += Vector3.up * Time.deltaTime;
				transform.localScale += Vector3.one * Time.deltaTime;

				if (textMesh.text != text)
				{
						textMesh.text = text;
						textMesh.Commit();
				}
		}
}

/*
 * Base for bosses with empty virtual hooks, including Unity's Start, Awake and Update, for
 * subclasses to override. Alive reports false unless overridden.
 */
using UnityEngine;

public class BossBase : MonoBehaviour {

	protected GameObject bossObject;

	protected bool initialized;

	public virtual void Init(){}
	public virtual void Start() { }
	public virtual void Awake() { }
	public virtual void Restart() { }
	public virtual void Spawn() { }
	public virtual bool Alive() { return false; }
	public virtual void Update() { }

}

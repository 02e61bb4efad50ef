/*
 * Plain data holder for an enemy's id, life, speed, bullet speed and points, all set by the
 * constructor.
 */
using UnityEngine;

public class EnemyProperties {

	public int id;
	public int life;
	public float speed;
	public float bulletSpeed;
	public int points;
	

	public EnemyProperties(int _id, int _life, float _speed, float _bulletSpeed, int _points) {
        id = _id;
		life = _life;
		speed = _speed;
		bulletSpeed = _bulletSpeed;
		points = _points;
    }
}

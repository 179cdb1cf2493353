/*
 * Moves a robot's transform at a set speed, along a list of points or to one target, and reports
 * the motion to its game session. move_target steps toward a point and returns true on arrival;
 * move_path spends leftover frame time on the next points. send_server_move_to builds a
 * player_move with position, flags, compressed direction, elapsed time and speed. Walk messages go
 * out only once 0.5 s has built up. stop_move ends movement once and sends a stop message.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class r_mover : MonoBehaviour {

	public int robot_id;
	public byte move_stamp;
	private float speed = 5.0f;


	private List<Vector3> path;
	private Vector3 target_pos = new Vector3();

	private bool move_finish = true;
	private Transform cache_transform;
	private float sync_move_cache_time = 0.0f;
	private Vector3 last_sync_pos = Vector3.zero;

	void Start () {
        cache_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {

		if (move_finish)
			return;

		float dt = Time.deltaTime;
		// Time since the last sync; send_server_move_to reads and reduces it.
		sync_move_cache_time += dt;

		float usedt = 0.0f;

		if (path != null)
		{
			// A set path takes precedence, so target_pos is used only when path is null.
			move_path(dt);
		}else 
		if (move_target(target_pos, dt,out usedt)) {
			stop_move();
		}

	}

	private void move_path(float dt)
	{
		if (path.Count <= 0)
		{
			stop_move();
			return;
		}

		float usedt = 0.0f;

		// Example: speed 5, dt 0.2, next point 0.4 away: it is reached in 0.08 s, leaving 0.12 s
		// for the following point. An empty path is stopped on the next Update.
		while (dt > 0.0001f)
		{
			if (move_target(path[0],dt,out usedt))
			{
				path.RemoveAt(0);
				dt -= usedt;

				if (path.Count <= 0)
					break;
			}
			else break;
		}

	}

	//return 表示是否到达
	private bool move_target(Vector3 target, float dt, out float usedt)
	{
        Vector3 cur_pos = cache_transform.position;
		Vector3 trace = target - cur_pos;
		float dist = trace.magnitude;

		// Within 0.01 counts as reached, using no time and sending nothing.
		if (dist < 0.01f){
			usedt = 0.0f;
			return true;
		}


		float delta_dist = speed * dt;
		
		if (delta_dist >= dist) 
		{
            cache_transform.position = target;
			// On arrival the time used is exactly what the distance needed, and the facing is left
			// unchanged.
			usedt = dist / speed;
		}
		else 
		{
			Vector3 move_dir = trace.normalized;
			
			Vector3 displace = move_dir * delta_dist;
			
            cache_transform.position += displace;
			usedt = dt;
            cache_transform.forward = move_dir;
			
		}

		send_server_move_to(cache_transform.position, false);

		return delta_dist >= dist;
	}

	private void send_server_move_to(Vector3 pos,bool stop)
	{
		// Walk updates are throttled; a stop is always sent when a session exists.
		if (sync_move_cache_time < 0.5f && !stop)
			return;

		r_gamesession session = r_gamesession.get_session(this.robot_id);

		if (session == null)
			return;

		GP_MOVE_FLAG mv_flag = GP_MOVE_FLAG.GP_MOVE_NONE;
		
		if (stop)
			mv_flag |= GP_MOVE_FLAG.GP_MOVE_STOP;
		else
			mv_flag |= GP_MOVE_FLAG.GP_MOVE_WALK;

        Vector3 src_d = this.cache_transform.forward;

        UInt16 move_dir = ECUtility.CompressDirH2(src_d.x, src_d.z);
        //暂时就弄成和行走方向一致
        UInt16 face_dir = move_dir;
		int flags = (int)mv_flag;
        float use_t = sync_move_cache_time;
        // Elapsed time in whole milliseconds, rounded up: 0.5023 s becomes 503.
        UInt16 formated_use_t = (UInt16)(System.Math.Ceiling(1000f * use_t));

        LANRAREL.player_move pm = new LANRAREL.player_move();

		pm.pos = pos;
		pm.flags = flags;
        pm.timestamp = ECGameInst.Instance.TimeMgr.GetSeverTimeStampDelta();
        pm.move_dir = move_dir;
        pm.face_dir = face_dir;
        pm.use_time = formated_use_t;
        pm.speed    = (UInt16)ECUtility.FLOATTOFIX8(this.speed);

        pm.move_stamp = this.move_stamp;

		session.SendGameData(pm);

        // Only the reported milliseconds are subtracted (0.5023 - 0.503 leaves a small negative
        // carry); a stop resets the clock to 0.
        this.sync_move_cache_time  = !stop ? sync_move_cache_time - (float)(formated_use_t * 0.001f) : 0.0f;
		this.last_sync_pos = pos;

	}

	public void set_move_path(List<Vector3> _path,float _speed)
	{
		move_finish = false;
		// The caller's list is kept, not copied, and move_path empties it with RemoveAt.
		path = _path;
		speed = _speed;
	}
	
	public void move_to(Vector3 target,float _speed)
	{
		move_finish = false;
		target_pos  = target;
		speed = _speed;
	}

	public void stop_move()
	{
        if (!move_finish) 
		{
			move_finish = true;
			path = null;

			//此时发送一下包
			send_server_move_to(this.transform.position,true);
		}
	}

}

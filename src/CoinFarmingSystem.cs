/*
 * Simulates coins bouncing inside a UI widget's rectangle in local space and drives pooled coin
 * objects from that data. Start creates the two pools and launches thirty coins. Boom adds more
 * from a world position. Each Update adds gravity and velocity to every DropCoinData, reflects it
 * off the widget's edges with random damping, and swaps a settling coin's pitching object for a
 * landing one. A DropCoin only copies its data's Position into its local position each frame.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class CoinFarmingSystem : MonoBehaviour
{
    [SerializeField]
	float gravity;
	[SerializeField]
	DropCoin pitchingCoinOrigin;
	[SerializeField]
	DropCoin randingCoinOrigin;
	[SerializeField]
	Transform resetPosition;

	UIWidget boundingArea;

	List<DropCoinData> dropCoinDataList;
	PrefabObjectPool<DropCoin> pitchingCoinPool;
	PrefabObjectPool<DropCoin> landingCoinPool;

	/// <summary>
	/// Boom cycles through these launch velocities and wraps back to the first after the fifth, so
	/// successive coins fan out in different directions.
	/// </summary>
	Vector3[] velocityList = new Vector3[]
	{
		new Vector3(3,20),
		new Vector3(-2,20),
		new Vector3(0,20),
		new Vector3(5,20),
		new Vector3(-6,20),
	};
	int velocityListIndex;
	/// <summary>
	/// Needs Start to have run, because the pool and the data list are created there. The coin is
	/// placed at the world position, and its resulting local position seeds the simulation.
	/// </summary>
	public void Boom(Vector3 position, int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			DropCoin dropCoin = pitchingCoinPool.Attach(transform);
			dropCoin.transform.position = position;

			DropCoinData dropCoinData = new DropCoinData
			{
				BoundType = DropCoin.BoundType.BOOM,
				Position = dropCoin.transform.localPosition,
				Velocity = velocityList[velocityListIndex]
			};

			velocityListIndex++;
			if(velocityListIndex >= velocityList.Length)
            {
				velocityListIndex = 0;
            }

			dropCoin.Data = dropCoinData;
			// The link runs both ways: the coin reads Data to move, and Update uses DropCoin to
			// swap the object on landing.
			dropCoinData.DropCoin = dropCoin;

			dropCoinDataList.Add(dropCoinData);
		}
	}
    // Start is called before the first frame update
    void Start()
    {
		boundingArea = GetComponent<UIWidget>();
		
		{
			dropCoinDataList = new List<DropCoinData>();

			pitchingCoinPool = new PrefabObjectPool<DropCoin>();
			pitchingCoinPool.OnAttach = (c) =>
			{
				c.Play();
				return c;
			};

			// A released coin is hidden, unlinked from its data and parked at resetPosition, so it
			// stops following the simulation.
			pitchingCoinPool.OnRelease = (c) =>
			{
				c.Stop();
				c.Data = null;
				c.transform.position = resetPosition.position;
			};

			pitchingCoinPool.InitPool(pitchingCoinOrigin);
		}
		{
			landingCoinPool = new PrefabObjectPool<DropCoin>();
			landingCoinPool.OnAttach = (c) =>
			{
				c.Play();
				return c;
			};

			landingCoinPool.OnRelease = (c) =>
			{
				c.Stop();
				c.Data = null;
				c.transform.position = resetPosition.position;
			};

			landingCoinPool.InitPool(randingCoinOrigin);
		}
		// Creates thirty coins. For x from 0 to 9 the horizontal speed is (x-5)*5, from -25 to 20,
		// and each speed gets vertical speeds of 20, 30 and 50.
		for (int x = 0; x < 10; x++)
		{
			dropCoinDataList.Add(new DropCoinData() { BoundType = DropCoin.BoundType.BOOM, Position = Vector3.zero, Velocity = new Vector3((x-5)*5,20) });
            dropCoinDataList.Add(new DropCoinData() { BoundType = DropCoin.BoundType.BOOM, Position = Vector3.zero, Velocity = new Vector3((x - 5) * 5, 30) });
            dropCoinDataList.Add(new DropCoinData() { BoundType = DropCoin.BoundType.BOOM, Position = Vector3.zero, Velocity = new Vector3((x - 5) * 5, 50) });

        }
		foreach (var dropCoinData in dropCoinDataList)
		{
			DropCoin dropCoin = pitchingCoinPool.Attach(transform);
            dropCoin.Data = dropCoinData;
            dropCoinData.DropCoin = dropCoin;

		}
	}

    // Update is called once per frame
    void Update()
    {
		// Corners 0 and 2 are the widget's bottom-left and top-right in its local space.
		Vector3 leftBottom = boundingArea.localCorners[0];
		Vector3 rightTop = boundingArea.localCorners[2];

		foreach (DropCoinData coinData in dropCoinDataList)
		{
			// Gravity and velocity are added once per frame and are not scaled by elapsed time.
			coinData.Velocity.y += gravity;
            if (coinData.BoundType == DropCoin.BoundType.SIMPLE)
            {
                // A landed coin loses 10% of its sideways speed each frame, so 1.0 becomes 0.9 and
                // then 0.81. Once the speed is below 0.1 it is zeroed.
                coinData.Velocity.x = coinData.Velocity.x * 0.9f;
                if(Mathf.Abs(coinData.Velocity.x) < 0.1)
                {
                    coinData.Velocity.x = 0;
                }
            }
			coinData.Position += coinData.Velocity;

			if (coinData.Position.x < leftBottom.x || coinData.Position.x > rightTop.x)
			{
				coinData.Position.x = Mathf.Clamp(coinData.Position.x, leftBottom.x, rightTop.x);
				// The coin is clamped back to the edge and reversed with 50–80% of its speed,
				// which keeps it inside the area.
				coinData.Velocity.x = -coinData.Velocity.x * Random.Range(0.5f, 0.8f);

				coinData.BoundType = DropCoin.BoundType.SIDEBOUNDED;
			}

			if (coinData.Position.y < leftBottom.y || coinData.Position.y > rightTop.y)
			{
				coinData.Position.y = Mathf.Clamp(coinData.Position.y, leftBottom.y, rightTop.y);
				coinData.Velocity.y = -coinData.Velocity.y * Random.Range(0.5f, 0.8f);

				if (coinData.Position.y == leftBottom.y && coinData.BoundType != DropCoin.BoundType.SIMPLE)
				{
					// With a gravity of -1, an upward speed above 8 after the bounce keeps the
					// coin bouncing, and it does not settle.
					if (coinData.Velocity.y + gravity *8f > 0)
						continue;
					coinData.BoundType = DropCoin.BoundType.SIMPLE;
					coinData.Velocity.y = 0;

					Vector3 pos = Vector3.zero;
					// The pitching coin is swapped for a landing coin at the same spot; the data
					// stays in the list and keeps being simulated as SIMPLE. A coin that lands again
					// after a side bounce has no pitching coin and keeps the landing coin it has.
					if (coinData.DropCoin != null) 
					{
						pos = coinData.DropCoin.transform.localPosition;
						pitchingCoinPool.Relase(coinData.DropCoin);
						coinData.DropCoin = null;
						
						DropCoin dropCoin = landingCoinPool.Attach(transform);
						dropCoin.transform.localPosition = pos;
						dropCoin.Data = coinData;
					}
				}
			}
		}
    }
}
public class DropCoinData
{
	public DropCoin.BoundType BoundType { get; set; }

	public Vector3 Position;
	public Vector3 Velocity;

	public DropCoin DropCoin;

	public void Log()
	{

	}
}

public class DropCoin : MonoBehaviour
{
	public enum BoundType
	{
		SIMPLE,
		SIDEBOUNDED,
		BOOM,
	}

	public DropCoinData Data;

	public void Play()
	{
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		gameObject.SetActive(false);
	}

    private void Update()
    {
        if(Data != null)
		{
			// A coin's rendered position follows the simulation. A released coin has null Data and
			// stays where its pool's release step put it.
			transform.localPosition = Data.Position;
		}
    }
}

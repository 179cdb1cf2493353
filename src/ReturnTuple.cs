/// <summary>
/// Generic holders of one to seven values in public fields, letting a method hand back several
/// results in one object. Each arity is a separate class with the same layout.
/// </summary>
public class ReturnTuple<T0>
{
	/// <summary>
	/// Fields start at default (null for reference types, zero for numbers) until a caller assigns
	/// them.
	/// </summary>
	public T0 value_0 = default(T0);
}

public class ReturnTuple<T0,T1>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
}

public class ReturnTuple<T0,T1,T2>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
	public T2 value_2 = default(T2);
}

public class ReturnTuple<T0,T1,T2,T3>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
	public T2 value_2 = default(T2);
	public T3 value_3 = default(T3);
}

public class ReturnTuple<T0,T1,T2,T3,T4>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
	public T2 value_2 = default(T2);
	public T3 value_3 = default(T3);
	public T4 value_4 = default(T4);
}

public class ReturnTuple<T0,T1,T2,T3,T4,T5>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
	public T2 value_2 = default(T2);
	public T3 value_3 = default(T3);
	public T4 value_4 = default(T4);
	public T5 value_5 = default(T5);
}

public class ReturnTuple<T0,T1,T2,T3,T4,T5,T6>
{
	public T0 value_0 = default(T0);
	public T1 value_1 = default(T1);
	public T2 value_2 = default(T2);
	public T3 value_3 = default(T3);
	public T4 value_4 = default(T4);
	public T5 value_5 = default(T5);
	public T6 value_6 = default(T6);
}

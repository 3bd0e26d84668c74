using System.Collections.Generic;

/// <summary>
/// The customers of the running level, made from its queue in order.
/// </summary>
class CustomerManager
{
	private List<Customer> _customers = new List<Customer>();

	public CustomerManager(LevelDetails level)
	{
		for(; level._nextCustomer < level._customers.Count; level._nextCustomer++)
		{
			_customers.Add(new Customer(level._customers[level._nextCustomer]));
		}
	}

	public List<Customer> GetAllCustomers()
	{
		return _customers;
	}
}

class Customer
{
	public string _type;
	public int _patienceLevel;

	public Customer(string type)
	{
		_type = type;
	}

	public void SetPatienceLevel(int level)
	{
		_patienceLevel = level;
	}
}

/*
 * Keeps the customers seated in one area, hands out free positions and tallies how departures
 * went. AddCustomer takes a free spot and initialises the customer. The static Customer.OnComplete
 * event, filtered to this zone's customers, returns the spot and updates the counts and mood sum.
 * The lookup methods let other code ask whether any seated customer wants an item or has an
 * opposite cake ordered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomerZone : MonoBehaviour
{
    public List<Vector3> customerPositions;
    List<Vector3> freePositions;
    public List<Customer> customers;
    int customersCount;
    int customersMood;
    int servedCustomers;
    string lastLeftCustomerName = string.Empty;

    public delegate void Action(int price, int tips);
    public delegate void ActionComing(CustomerZone reporter);
    public delegate void ActionLeaving();
    public static event Action OnOrderComplete;
    public static event ActionLeaving OnCustomerLeft;
    public static event ActionComing OnCustomerCame;

    private void Awake()
    {
        // Customer.OnComplete is static, so this subscription outlives the zone unless OnDestroy
        // removes it.
        Customer.OnComplete += Cloud_OnComplete;
        freePositions = new List<Vector3>(customerPositions);
    }

    private void Cloud_OnComplete(GameObject reporter, int price, int tips)
    {
        // Every zone receives every customer's completion; only its own customers are counted.
        if (customers.Contains(reporter.GetComponent<Customer>()))
        {
            freePositions.Add(reporter.transform.localPosition);
            lastLeftCustomerName = reporter.GetComponent<Customer>().info.name;
            customers.Remove(reporter.GetComponent<Customer>());
            customersCount++;
            customersMood += (int)reporter.GetComponent<MoodController>().mood;
            if (reporter.GetComponent<MoodController>().mood != MoodType.Awful)
            {
                // A customer leaving in Awful mood is not counted as served; OnCustomerLeft
                // reports it instead.
                servedCustomers++;
            }
            else
                OnCustomerLeft?.Invoke();
        }
    }

    /// <summary>
    /// Rounded mean of the integer moods, or 0 when nobody has left yet. For example, moods 0, 1
    /// and 1 give 0.67, which rounds to 1.
    /// </summary>
    public int GetAverageMood() { return customersCount == 0 ? 0 : (int)Mathf.Round((float)customersMood / customersCount); }
    public int GetTotalCountCustomers() { return customersCount; }
    public int GetServicedCustomersCount() { return servedCustomers; }

    /// <summary>
    /// Needs at least one free position. Tutorial customers always take the first free one so their
    /// spot is predictable, and the chosen spot is removed before Init runs.
    /// </summary>
    public void AddCustomer(Customer customer, CustomerInitParams customerParams)
    {
        customers.Add(customer);
        customer.transform.parent = transform;

        if (!customerParams.isTutorialCustomer)
            customer.transform.localPosition = freePositions[UnityEngine.Random.Range(0, freePositions.Count)];
        else
            customer.transform.localPosition = freePositions[0];

        freePositions.Remove(customer.transform.localPosition);
        customer.Init(customerParams, this);
        OnCustomerCame.Invoke(this);
    }

    public bool HasSameCustomer(string customerName)
    {

        return customers.FindAll(x => x.info.name == customerName).Count > 0;
    }

    public bool IsLastCustomer(string customername)
    {
        return lastLeftCustomerName == customername;
    }

    public bool CustomerHasOppositeCake(Cake cake)
    {
        foreach (Customer customer in customers)
        {
            if (customer.IsOrderedOppositeCake(cake))
            {
                return true;
            }
        }

        return false;
    }

    private void OnDestroy()
    {
        Customer.OnComplete -= Cloud_OnComplete;
        customers.Clear();
    }

    public bool ItemIsNeeded(FoodItem item)
    {
        foreach (Customer customer in customers)
        {
            if (customer.IsOrdered(item))
            {
                return true;
            }
        }

        return false;
    }
}

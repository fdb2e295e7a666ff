/// <summary>
/// Splits a cent total into dollars and cents, both negative for negative totals (-150 gives -1 and
/// -50). Addition sums the totals, so 175 plus 50 gives 2 and 25.
/// </summary>
public struct Money
{
    public int dollars;
    public int cents;

    public Money(int totalCents)
    {
        this.dollars = totalCents / 100;
        this.cents = totalCents % 100;
    }

    public int TotalCents()
    {
        return 100 * dollars + cents;
    }

    public static Money operator +(Money first, Money second)
    {
        int totalCents = first.TotalCents() + second.TotalCents();
        return new Money(totalCents);
    }
}

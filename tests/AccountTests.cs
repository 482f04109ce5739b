/*
 * Tests for the CorpPOCO customer, gift-card and task records, checking that a relation set from
 * either end stays in step at both ends. Each test links records in memory through a child's
 * reference, a parent's list or a key, changes one side, then asserts on the keys, the back
 * references and the parent lists. The task tests cover a two-part key, TaskID together with
 * Source, where each half is copied and checked on its own.
 */
using CorpPOCO;
using Xunit;

namespace POCOTests
{
    public class AccountTests
    {
        [Fact]
        public void CustomerThatChangesItsIdWritesItIntoEveryTransaction()
        {
            var customer = new Customer { CustomerID = "C1" };
            // The spending and the first transaction join through their reference, and the second
            // transaction joins through the parent's list, so both routes get checked.
            var spending = new CustomerSpending { Customer = customer };
            var first = new CustomerTransaction { TransactionID = 1, Customer = customer };
            var second = new CustomerTransaction { TransactionID = 2 };
            customer.CustomerTransactions.Add(second);

            Assert.Contains(spending, customer.CustomerSpendings);
            Assert.Equal("C1", spending.CustomerID);
            Assert.Equal("C1", second.CustomerID);

            customer.CustomerID = "C2";

            Assert.Equal(new[] { first, second }, customer.CustomerTransactions);
            Assert.All(customer.CustomerTransactions, t =>
            {
                Assert.Equal("C2", t.CustomerID);
                Assert.Same(customer, t.Customer);
            });
        }

        [Fact]
        public void CustomerLinkDropsOnDifferingKeyAndMovesBetweenCustomers()
        {
            var first = new Customer { CustomerID = "C1" };
            var second = new Customer { CustomerID = "C2" };
            var spending = new CustomerSpending { Customer = first };
            var transaction = new CustomerTransaction { Customer = first };

            // The spending already belongs to the first customer, so adding it to the second is a
            // move: it takes C2, points at the second customer and leaves the first one's list.
            second.CustomerSpendings.Add(spending);
            // C9 differs from the linked customer's C1, so the transaction is expected to drop its
            // reference and leave the first customer's list.
            transaction.CustomerID = "C9";

            Assert.Same(second, spending.Customer);
            Assert.Equal("C2", spending.CustomerID);
            Assert.Empty(first.CustomerSpendings);
            Assert.Null(transaction.Customer);
            Assert.Empty(first.CustomerTransactions);
        }

        [Fact]
        public void GiftCardPassesItsIdOnAndLosesATransactionGivenAnotherId()
        {
            var card = new GiftCard { GiftCardID = "G1" };
            var kept = new GiftCardTransaction { TransactionID = 1 };
            var moved = new GiftCardTransaction { TransactionID = 2, GiftCard = card };
            card.GiftCardTransactions.Add(kept);

            card.GiftCardID = "G2";
            Assert.Equal("G2", kept.GiftCardID);
            Assert.Equal("G2", moved.GiftCardID);
            Assert.Equal(2, card.GiftCardTransactions.Count);

            moved.GiftCardID = "G3";
            Assert.Null(moved.GiftCard);
            Assert.Equal(new[] { kept }, card.GiftCardTransactions);
            Assert.Same(card, kept.GiftCard);
        }

        [Fact]
        public void TaskCopiesAndPushesBothHalvesOfItsKey()
        {
            var task = new Task { TaskID = 7, Source = "HQ" };
            var viaList = new AssignedTask();
            var viaReference = new AssignedTask { Task = task };
            // One assigned task joins through the list and the other through its reference; both
            // must receive both halves, 7 and HQ.
            task.AssignedTasks.Add(viaList);

            Assert.Equal(7, viaList.TaskID);
            Assert.Equal("HQ", viaReference.Source);

            task.TaskID = 8;
            task.Source = "S2";

            Assert.All(new[] { viaList, viaReference }, a =>
            {
                Assert.Equal(8, a.TaskID);
                Assert.Equal("S2", a.Source);
                Assert.Same(task, a.Task);
            });
        }

        [Fact]
        public void AssignedTaskWithADifferingHalfLeavesTheTask()
        {
            var task = new Task { TaskID = 7, Source = "HQ" };
            var byCase = new AssignedTask { Task = task };
            var byId = new AssignedTask { Task = task };
            var cleared = new AssignedTask { Task = task };

            // HQ and hq differ only by case, yet the test expects this to count as a different key
            // and drop the link.
            byCase.Source = "hq";
            byId.TaskID = 9;
            cleared.Task = null;

            Assert.Null(byCase.Task);
            Assert.Null(byId.Task);
            Assert.Equal(7, byCase.TaskID);
            Assert.Equal("HQ", byId.Source);
            Assert.Equal(7, cleared.TaskID);
            Assert.Empty(task.AssignedTasks);
        }
    }
}
